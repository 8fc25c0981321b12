/// <summary>
/// Base for object components, which report their type and update with elapsed milliseconds.
/// </summary>
public abstract class GameWorldObjectComponent
{
    protected GameWorldObject m_objOwner;

    public abstract GameWorldObject.COMPONENT GetCompoenetType();

    public abstract void UpdateComponent(int nDeltaMilliSec);
}
