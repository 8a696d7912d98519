using UnityEngine;

namespace TellaDor.HUD
{
    public interface IHScreen
    {
        void InitializePanels();
    }

    // A dashboard screen: on start it initialises each panel under it with the descriptor beside it.
    public class HScreen : MonoBehaviour, IHScreen
    {
        private void Start()
        {
            InitializePanels();
        }

        public void InitializePanels()
        {
            foreach (GenericPanelHandlerPI panel in GetComponentsInChildren<GenericPanelHandlerPI>())
            {
                panel.InitializeComponent(this, panel.GetComponent<IHComponentDescriptor>());
            }
        }
    }
}
