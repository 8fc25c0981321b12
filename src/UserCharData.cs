/*
 * Responses for entering the game and for tutorial progress; besides the shared header, each adds
 * at most one integer.
 */
using System;

[System.Serializable]
public struct Recv_NewEnter
{
	public ResultCode rs;
	public RecvSystemInfo sys;
    public int status;
}
#region StructureInfo
[Serializable]
public struct Recv_Enter
{
	public ResultCode rs;
	public RecvSystemInfo sys;
}

[Serializable]
public struct Recv_TutorialStep
{
	public ResultCode rs;
	public RecvSystemInfo sys;
	public int step;
}
#endregion
