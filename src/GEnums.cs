using UnityEngine;

public enum PVP_GAME_MODE
{
	NORMAL,
	TWO_WAY,
}

public enum SSGBGMType
{
	None,
	Login,
	Lobby,
	Loading,
	Stage_Start,
	Stage_Success,
	Statge_Fail,
	PVP_BGM_1,
	PVP_BGM_2,
	PVE_BGM_1,
	PVE_BGM_2,
    PVE_BGM_BOSS,
    World_Map,
	TimeLimit,
	/// <summary>
	/// The values are positional, so the typo "Statge_Fail" must keep its spot and spelling if any
	/// code refers to it by name.
	/// </summary>
	Sound_Common_BGM_PvE_worldmap1
	};


public enum PacketID
{
	//==============================================================================
	// Client - Relay Server
	//==============================================================================

	Pack_Ping			= 1,

	/// <summary>
	/// The comments in Korean describe each step of matchmaking and relay. Members without explicit
	/// values count up from 100 in sequence, so order matters on both client and server.
	/// </summary>
	Pack_Register		= 100,  //! 매칭 서버에 등록(지원 게임 수 및 이름)
	Pack_RegisterOK, 			//! 매칭 서버 등록 완료(클라이언트 초기화/재시작 시 사용)
	Pack_Complete,				//! 매칭 완료(다른 사람과 매칭되어 게임이 시작됨.)
	Pack_Cancel,				//! 매칭 취소
	Pack_CancelOK,				//! 매칭 취소 완료
	Pack_Enter,					//! 게임 진입
	Pack_EnterOK,				//! 게임 진입 완료, 다른 유저와 매칭 전
	Pack_Othercancel,			//! 매칭 된 유저가 나감
	Pack_Ready,					//! 게임 매칭 상대 및 접속 완료
	Pack_Start,					//! 정상 시작

	Pack_Relay_Ready,			//! 게임 기동 완료 신호 제어 명령
	Pack_Relay_Command,			//! PVP/PVE 제어 명령
	Pack_Otherout,				//! 상대방이 게임에 나감
	Pack_Gameover,				//! 정상 종료 제어 명령
	Pack_GameoverOK,
	Pack_Relay_Ping,			//! 서버에서 연결 체크
	Pack_Relay_PingOK,
	Pack_Relay_Pass,			//! 서버에게 유니티 패킷 중개 요청

	Pack_Re_Enter,				//! 매칭 서버를 거치지 않고 게임 서버에 재연결
	Pack_Re_EnterOK,

	Pack_Other_Connect,			//! 상대 게임 서버 중개 요청
	Pack_Data_Check,			//! 게임 데이터 비교 요청
	Pack_Request_Turn,			//! 다중 PVP 진행중 공격권 요청
	Pack_Response_Turn,			//! 다중 PVP 진행중 공격권 승인
	Pack_Request_Turn_Range,	//! 다중 PVP 진행중 공격권 요청(방어진 체크 포함)
	Pack_Response_Turn_Range,	//! 다중 PVP 진행중 공격권 승인(방어진 체크 포함)
	Pack_Data_Check_OK,			//! 포지션 체크 성공
	/// <summary>
	/// The last sequential id. New ids go after it to keep earlier values matched with the server.
	/// </summary>
	Pack_Alert_Notice,			//! 궁서버 기습 알림
	
	
	//=======================================================================
	// Revision

	Pack_Error	= 10000,	//! 에러 (버전 체크 오류, 점검 중 등)

	//============================================================================

	MAX_PACK	= 0xffff,
}

public enum PacketRelayPassID
{
	PK_RP_EMOTICON = 1
}

public enum NetEventType
{
	Connect,
	Disconnect,
	SendError,
	ReceiveError,
}

public enum NetEventResult
{
	/// <summary>
	/// A negative value means failure, matching the usual 0-for-success convention.
	/// </summary>
	Failure = -1,
	Success = 0,
}

/// <summary>
/// This receives the raw packet text, which the handler parses into one of the reply structs.
/// </summary>
public delegate void RecvCallbackFun(string packet);
