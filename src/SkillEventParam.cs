/*
 * Abstract base for skill event data; subclasses implement OnEventExecute.
 */
using UnityEngine;


public abstract class SkillEventParam
{
    private int m_nSkillID;
    private Entity target;
    private Vector3 pos;

    public abstract void OnEventExecute();
}
