/// <summary>
/// Defines an empty attribute type and a generic state base whose EnterState zeroes
/// nStateProcessTime and whose UpdateState adds each tick's elapsed milliseconds.
/// </summary>
internal class FlasgsAttribute : System.Attribute
{
    public FlasgsAttribute()
    {

    }
}

public class IState<T>
{
    public Entity.STATE _state;
    public int nStateProcessTime;

    public virtual void EnterState(T _entity, object param = null)
    {
        nStateProcessTime = 0;
    }
    public virtual void UpdateState(T _entity, int nDeltaMilliSec)
    {
        nStateProcessTime += nDeltaMilliSec;
    }
    public virtual void ExitState(T _entity)
    {
        ;
    }
}
