// Stand-in for AGX Dynamics for Unity (AGXUnity.DefaultAndUserValueReal): a calculated value until the
// user sets one.
namespace AGXUnity
{
    public class DefaultAndUserValueReal
    {
        private float _userValue;
        private bool _useDefault = true;

        internal float DefaultValue { get; set; }

        public float Value
        {
            get => _useDefault ? DefaultValue : _userValue;
            set
            {
                _userValue = value;
                _useDefault = false;
            }
        }
    }
}
