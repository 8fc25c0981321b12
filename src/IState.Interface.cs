/// <summary>
/// A single state in the entity state machine.
/// </summary>
public interface IState<T>
{
    /// <summary>
    /// 상태 변경을 위한 enum값, Main에서 해당 상태값을 넣으면 해당 state class가 호출됨
    /// </summary>
    Entity.STATE _state { get; set; }

    /// <summary>
    /// param carries state-specific data and may be null.
    /// </summary>
    void EnterState(T owner, object param);
    void UpdateState(T owner, int nDeltaMilliSec);
    void ExitState(T owner);
}
