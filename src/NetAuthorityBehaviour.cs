using UnityEngine;
using UnityEngine.Networking;

// A networked script of a machine: on start it stays on its object only if ShouldAddBehaviour says so, sets
// itself up, then calls NetUpdate sendRate times a second. hasAuthority tells the copy that owns the machine.
public abstract class NetAuthorityBehaviour : NetworkBehaviour
{
    protected int sendRate = 10;
    private float _nextSend;

    private void Start()
    {
        if (!ShouldAddBehaviour())
        {
            Destroy(this);
            return;
        }

        AddBehaviourToGameObject();
        DefaultConfiguration();
        NetStart();
        _nextSend = Time.time;
    }

    private void Update()
    {
        if (Time.time + 1e-4f < _nextSend)
        {
            return;
        }

        _nextSend += 1f / sendRate;
        NetUpdate();
    }

    protected virtual bool ShouldAddBehaviour()
    {
        return true;
    }

    protected virtual void AddBehaviourToGameObject()
    {
    }

    protected virtual void DefaultConfiguration()
    {
    }

    protected virtual void NetStart()
    {
    }

    protected virtual void NetUpdate()
    {
    }
}
