/*
 * Plays a scripted sequence of NGUI tweens on this panel's child objects, driven by ProduceData
 * records, and holds those record types and a BinaryFormatter loader for them. InitializeObject
 * gathers the children and makes the panel a skip button, and InitProduceInfo loads the records
 * sorted by _orderGroup. PlayProduce then starts the first group. After that, control moves
 * through tween finish callbacks, which call NextTargetPlay for the next group or EndProduce to
 * close. All of these share m_produceOrderNumber, the group to play next.
 */
using UnityEngine;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections.Generic;
using UnityEngine.UI;

public class ProduceEvent : MonoBehaviour {

	/// <summary>
	/// Targets are matched to records by exact GameObject name against _tagetName; two children
	/// with the same name are both shown and tweened.
	/// </summary>
	public List<Transform> m_childTrs;
	public List<ProduceData> m_eventData;

	/// <summary>
	/// Only InitializeObject sets this back to 1; each PlayProduce or NextTargetPlay call plays
	/// this group and then adds one.
	/// </summary>
	public int m_produceOrderNumber = 1;

	/// <summary>
	/// Run by EndProduce after the panel is hidden; if it is null, the sequence just ends.
	/// </summary>
	public EventDelegate onProduceFinish;



	// Use this for initialization
	public void Awake () {
	
		// Fresh lists are made here so the Clear calls in InitializeObject have lists to work on
		// during the first run.
		m_childTrs = new List<Transform>();
		m_eventData = new List<ProduceData>();

		InitializeObject();

	}
	
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void OnDestroy() {

		m_childTrs.Clear();
		m_childTrs = null;
		m_eventData.Clear();
		m_eventData = null;
	}

	/// <summary>
	/// Can be rerun to rescan children and reset the counter to 1. Because it also clears
	/// m_eventData, InitProduceInfo has to be called after it.
	/// </summary>
	public void InitializeObject() {

		m_childTrs.Clear();
		m_eventData.Clear();
		m_produceOrderNumber = 1;
		for(int i = 0; i < transform.childCount; i++) {

			// A child named "Background" is never collected, so no record can show, hide or tween
			// it.
			if(transform.GetChild(i).name != "Background")

				m_childTrs.Add(transform.GetChild(i));
		}
		print(" child count  : " + m_childTrs.Count);

		BoxCollider Coll = transform.gameObject.GetComponent<BoxCollider>();
		if(Coll == null) {

			 Coll = transform.gameObject.AddComponent<BoxCollider>();

		}
		// The collider is sized from the screen's pixel width and height, so a tap anywhere over
		// the panel reaches OnClickSkip through the UIButton.
		Vector3 tempVec = new Vector3(Screen.width, Screen.height, -0.1f);
		Coll.size = tempVec;
		UIButton button = transform.gameObject.GetComponent<UIButton>();
		if(button == null) {

			button = transform.gameObject.AddComponent<UIButton>();

		}
		// Clearing first keeps repeated InitializeObject calls from stacking OnClickSkip handlers.
		// The handler is bound by method name, so renaming OnClickSkip breaks it without a compile
		// error.
		button.onClick.Clear();
		button.onClick.Add(new EventDelegate(this, "OnClickSkip"));

	}

	/// <summary>
	/// Shows the panel and replaces the records with the dictionary's values; the keys are
	/// discarded, and neither the children nor the counter are reset here.
	/// </summary>
	public void InitProduceInfo(Dictionary<int,ProduceData> listData) {
		transform.gameObject.SetActive(true);
		m_eventData.Clear();
		foreach( KeyValuePair<int, ProduceData>cData in listData ) {

			m_eventData.Add(cData.Value);
		}
		// Sorts ascending, so groups 3, 1, 2 become 1, 2, 3. Records in the same group keep no
		// fixed order, because List.Sort is not stable.
		m_eventData.Sort(delegate(ProduceData a, ProduceData b) {

			if (a._orderGroup > b._orderGroup)
				return 1;
			if (a._orderGroup < b._orderGroup)
				return -1;
			return 0;
		});
	}

	/// <summary>
	/// Ends the sequence at once, leaving any later groups unplayed.
	/// </summary>
	public void OnClickSkip() {

		print(" skip click ");
		EndProduce();

	}

	/// <summary>
	/// Records in the current group show and tween their targets, while targets of every other
	/// group, earlier or later, are hidden. With the counter at 1 and records in groups 1, 2 and 2,
	/// the group 1 target plays, both group 2 targets hide, and the counter becomes 2.
	/// </summary>
	public void PlayProduce() {


		for(int i = 0; i < m_eventData.Count; i++) {

			if(m_produceOrderNumber == m_eventData[i]._orderGroup) {

				for(int j = 0; j < m_childTrs.Count; j++) {

					if(m_childTrs[j].name == m_eventData[i]._tagetName) {
						
						m_childTrs[j].gameObject.SetActive(true);
						AddTween(m_eventData[i]._eventType, m_eventData[i], m_childTrs[j]);
	
						
					}
				}
			}
			else {

				for(int j = 0; j < m_childTrs.Count; j++) {

					if(m_childTrs[j].name == m_eventData[i]._tagetName) {

						m_childTrs[j].gameObject.SetActive(false);

					}
				}

			}
		}

		m_produceOrderNumber++;
	}

	/// <summary>
	/// The type must match a case label exactly; any other text, such as "Def", starts nothing and
	/// sets no callback. An existing tween component on the child is reused, then rewound and
	/// replayed with the record's values.
	/// </summary>
	public void AddTween(string type, ProduceData data, Transform childTrs) {

		switch(type) {

			case "Alpha" :
				TweenAlpha Alpha = childTrs.GetComponent<TweenAlpha>();
				if(Alpha == null) {

					Alpha = childTrs.gameObject.AddComponent<TweenAlpha>();
				}
				Alpha.delay = data._startDelay;
				Alpha.duration = data._playDuration;
				Alpha.from = data.fromFloat;
				Alpha.to = data.toFloat;
				Alpha.ResetToBeginning();
				Alpha.PlayForward();
			// Only nextTarget's text decides what follows: "end" calls EndProduce, an empty string
			// adds no callback, and anything else, null included, calls NextTargetPlay. Each tween
			// wired to NextTargetPlay advances the counter once, so with two such tweens in group
			// 2, group 3 starts when the first ends and group 4 when the second ends.
			if(data.nextTarget != "end" && data.nextTarget != string.Empty)
				Alpha.SetOnFinished(new EventDelegate(this, "NextTargetPlay"));
			else if(data.nextTarget == "end")
				Alpha.SetOnFinished(new EventDelegate(this, "EndProduce"));
				break;

			case "Position" :
				TweenPosition Position = childTrs.GetComponent<TweenPosition>();
				if(Position == null) {
					
					Position = childTrs.gameObject.AddComponent<TweenPosition>();
				}
				Position.delay = data._startDelay;
				Position.duration = data._playDuration;
				Position.from = data.fromVec;
				Position.to = data.toVec;
				Position.ResetToBeginning();
				Position.PlayForward();
			if(data.nextTarget != "end" && data.nextTarget != string.Empty)
				Position.SetOnFinished(new EventDelegate(this, "NextTargetPlay"));
			else if(data.nextTarget == "end")
				Position.SetOnFinished(new EventDelegate(this, "EndProduce"));
				break;

			case "Rotation" :
				TweenRotation Rotation = childTrs.GetComponent<TweenRotation>();
				if(Rotation == null) {
					
					Rotation = childTrs.gameObject.AddComponent<TweenRotation>();
				}
				Rotation.delay = data._startDelay;
				Rotation.duration = data._playDuration;
				// Rotation reads the same fromVec and toVec fields that Position and Scale use.
				Rotation.from = data.fromVec;
				Rotation.to = data.toVec;
				Rotation.ResetToBeginning();
				Rotation.PlayForward();
			if(data.nextTarget != "end" && data.nextTarget != string.Empty)
				Rotation.SetOnFinished(new EventDelegate(this, "NextTargetPlay"));
			else if(data.nextTarget == "end")
				Rotation.SetOnFinished(new EventDelegate(this, "EndProduce"));
				break;

			case "Color" :

				TweenColor Colortwn = childTrs.GetComponent<TweenColor>();
				if(Colortwn == null) {
					
					Colortwn = childTrs.gameObject.AddComponent<TweenColor>();
				}
				Colortwn.delay = data._startDelay;
				Colortwn.duration = data._playDuration;
				// The SerializableColor-to-Color conversion always gives alpha 1, so this tween
				// changes only red, green and blue.
				Colortwn.from = data.fromColor;
				Colortwn.to = data.toColor;
				Colortwn.ResetToBeginning();
				Colortwn.PlayForward();
			if(data.nextTarget != "end" && data.nextTarget != string.Empty)
				Colortwn.SetOnFinished(new EventDelegate(this, "NextTargetPlay"));
			else if(data.nextTarget == "end")
				Colortwn.SetOnFinished(new EventDelegate(this, "EndProduce"));
				break;

			case "Scale" :
				TweenScale scale = childTrs.GetComponent<TweenScale>();
				if(scale == null) {
					
					scale = childTrs.gameObject.AddComponent<TweenScale>();
				}
				scale.delay = data._startDelay;
				scale.duration = data._playDuration;
				scale.from = data.fromVec;
				scale.to = data.toVec;
				scale.ResetToBeginning();
				scale.PlayForward();
			if(data.nextTarget != "end" && data.nextTarget != string.Empty)
				scale.SetOnFinished(new EventDelegate(this, "NextTargetPlay"));
			else if(data.nextTarget == "end")
				scale.SetOnFinished(new EventDelegate(this, "EndProduce"));
				break;

			case "Def" :
				break;

		}
	}

	/// <summary>
	/// Strips all five tween types from every collected child, so the next run's AddTween adds
	/// fresh components; Unity removes them at the end of the frame.
	/// </summary>
	public void DestroyTween() {

		for(int i = 0; i < m_childTrs.Count; i++) {
			TweenAlpha alpha = m_childTrs[i].GetComponent<TweenAlpha>();
			if(alpha != null) {

				Destroy(alpha);

			}

			TweenPosition pos = m_childTrs[i].GetComponent<TweenPosition>();
			if(pos != null) {

				Destroy(pos);

			}

			TweenRotation rot = m_childTrs[i].GetComponent<TweenRotation>();
			if(rot != null) {

				Destroy(rot);

			}

			TweenColor col = m_childTrs[i].GetComponent<TweenColor>();
			if(col != null) {

				Destroy(col);

			}
			TweenScale scale = m_childTrs[i].GetComponent<TweenScale>();
			if(scale != null) {
				
				Destroy(scale);
				
			}
		}

	}

	/// <summary>
	/// Records in the current group play, targets of later groups are hidden, and earlier groups
	/// are left as they are. With the counter at 3, group 3 plays, groups 4 and up hide, groups 1
	/// and 2 stay visible, and the counter becomes 4.
	/// </summary>
	public void NextTargetPlay() {

		for(int i = 0; i < m_eventData.Count; i++) {
			
			if(m_produceOrderNumber == m_eventData[i]._orderGroup){
				
				
				for(int j = 0; j < m_childTrs.Count; j++) {
					
					if(m_childTrs[j].name == m_eventData[i]._tagetName) {

						m_childTrs[j].gameObject.SetActive(true);
						AddTween(m_eventData[i]._eventType, m_eventData[i], m_childTrs[j]);
						
					}
				}
			}
			else if(m_produceOrderNumber != m_eventData[i]._orderGroup && m_produceOrderNumber < m_eventData[i]._orderGroup) {


				for(int j = 0; j < m_childTrs.Count; j++) {
					
					if(m_childTrs[j].name == m_eventData[i]._tagetName) {
						
						m_childTrs[j].gameObject.SetActive(false);
						
					}
				}
				
			}
		}
		
		m_produceOrderNumber++;

	}

	/// <summary>
	/// Does not reset the counter, so a replay needs InitializeObject first.
	/// </summary>
	public void EndProduce() {

		transform.gameObject.SetActive(false);
		DestroyTween();
		if(onProduceFinish != null)
			onProduceFinish.Execute();

	}




}

[System.Serializable]
public class ProduceEventData {

	public int _produceID;
	public string _produceName;
	public GameObject _produceObject;

	public ProduceEventData() {

		_produceID = 0;
		_produceName = string.Empty;
		_produceObject = null;

	}

}


/**
    @Comment : 이펙트 이벤트 데이터

*/

[System.Serializable]
public struct SerializableVector3 {
	
	/// <summary>
	/// x component of the vector.
	/// </summary>
	public float x;
	
	/// <summary>
	/// y component of the vector.
	/// </summary>
	public float y;
	
	/// <summary>
	/// z component of the vector.
	/// </summary>
	public float z;
	
	/// <summary>
	/// Constructor, just builds a vector from inputs.
	/// </summary>
	/// <param name="rX">The x component.</param>
	/// <param name="rY">The y component.</param>
	/// <param name="rZ">The z component.</param>
	public SerializableVector3(float rX, float rY, float rZ)
	{
		x = rX;
		y = rY;
		z = rZ;
	}
	
	/// <summary>
	/// Returns a nicely formatted string for this vector.
	/// </summary>
	public override string ToString()
	{
		return string.Format("[{0}, {1}, {2}]", x, y, z);
	}
	
	/// <summary>
	/// Automatic conversion from SVector3 to Vector3.
	/// </summary>
	public static implicit operator Vector3(SerializableVector3 rValue)
	{
		return new Vector3(rValue.x, rValue.y, rValue.z);
	}
	
	/// <summary>
	/// Automatic conversion from Vector3 to SVector3.
	/// </summary>
	public static implicit operator SerializableVector3(Vector3 rValue)
	{
		return new SerializableVector3(rValue.x, rValue.y, rValue.z);
	}


}

/// <summary>
/// Both conversions fix alpha at 1, so the value in a is never carried to or from a Color.
/// </summary>
[System.Serializable]
public struct SerializableColor {
	
	public float a;
	public float b;
	public float g;
	public float r;

	/// <summary>
	/// 생성자.
	/// </summary>
	/// <param name="colorr">the red component</param>
	/// <param name="colorg">the green component</param>
	/// <param name="colorb">the blue component</param>
	public SerializableColor(float colorr, float colorg, float colorb)
	{
		r = colorr;
		g = colorg;
		b = colorb;
		a = 1.0f;
	}
	
	/// <summary>
	/// 색상값 스트링 처리.
	/// </summary>
	public override string ToString()
	{
		return string.Format("[{0}, {1}, {2} , {3}]", r, g, b, a);
	}
	
	/// <summary>
	/// Automatic conversion from SerializableColor to Color.
	/// </summary>
	public static implicit operator Color(SerializableColor rValue)
	{
		return new Color(rValue.r, rValue.g, rValue.b);
	}
	
	/// <summary>
	/// Automatic conversion from Color to SerializableColor.
	/// </summary>
	public static implicit operator SerializableColor(Color rValue)
	{
		// For example, Color(1, 0, 0, 0.5f) becomes r 1, g 0, b 0, a 1.
		return new SerializableColor(rValue.r, rValue.g, rValue.b);
	}
}



/**
 @Comment : 기본 프로듀스 이벤트, 액션에 대한 이펙트 데이터


 */
[System.Serializable]
public class ProduceData {

	public int _dataID;
	public string _produceName;
	public int _orderGroup; 				//액션 순서
	public string _tagetName;				// 액션을 할 오브젝트 이름
	public string _eventType;				// 실행 유형 - 예)position , rotation etc...
	public float _startDelay;				// 시작 딜레이
	public float _playDuration;				// 이벤트 실행 시간 ( 초단위)
	/// <summary>
	/// Shared by the Position, Rotation and Scale tweens; _eventType decides which one reads it.
	/// </summary>
	public SerializableVector3 fromVec = Vector3.zero;			// from에 대한 위치 정보
	public SerializableVector3 toVec = Vector3.zero;				// to 에 대한 위치 정보
	public SerializableColor fromColor = Color.white;
	public SerializableColor toColor = Color.white;
	public float fromFloat;			// 투명도값 설정  // 알파 조정
	public float toFloat;			// 투명도값 설정
	public string nextTarget;		// 다음에 실행될 타겟 end일시 종료
	public string Action_dec;		// 행동에 대한 간단한 설명
	public string target_dec;		// 선택된 오브젝트에 대한 설명
	/// <summary>
	/// A new record lands in group 1, the first group played, and as an Alpha record it fades from
	/// 0 to 1 with zero delay and duration.
	/// </summary>
	public ProduceData() {
		
		_dataID = 0;
		_produceName = string.Empty;
		_orderGroup = 1;
		_tagetName = string.Empty;
		_eventType = string.Empty;
		_startDelay = 0;
		_playDuration = 0;
		fromFloat = 0;
		toFloat = 1f;
		fromVec = Vector3.zero;
		toVec = Vector3.zero;
		fromColor = Color.white;
		toColor = Color.white;
		nextTarget = string.Empty;
		Action_dec = "행동에 대한 설명을 넣으세요";
		target_dec = "타겟 설명을 넣으세요";

	}
	public override string ToString()
	{
		return "Produce Name : "+this._produceName +"    order : " + this._orderGroup+"   target Name :   "+this._tagetName+"   Event Type :  "+this._eventType;
	}
}


/**
   @Comment : 이펙트 데이터 저장 및 불러오기 바이너리 로드 매니져

*/
public class ProduceEventDataManager {

	public ProduceEventDataManager () {

	}

	/// <summary>
	/// FileMode.Create makes the file or truncates an existing one, then writes the whole list as
	/// one object graph; the element type must be marked Serializable.
	/// </summary>
	public void BinarySerialize<T>(List<T> t, string filename) {
		
		BinaryFormatter formatter = new BinaryFormatter();
		FileStream fs = new FileStream(filename, FileMode.Create);
		
		formatter.Serialize(fs, t);
		fs.Close();
		
	}
	
	// List(바이너리 파일) 불러오기
	public List<T> BinaryDeserializeListTool<T>(string filename) {
		
		BinaryFormatter formatter = new BinaryFormatter();
		FileStream fs = new FileStream(filename, FileMode.Open);
		
		// Throws if the file is missing or holds something other than a List<T>.
		List<T> t = (List<T>)formatter.Deserialize(fs);
		fs.Close();
		
		return t;
	}
	
	/**
	 *	List(리소스) 로드
	 */
	public List<T> BinaryDeserializeList<T>(string filename) {
		
		// The path is relative to a Resources folder, without extension, and must name a TextAsset
		// holding bytes that BinarySerialize wrote; a missing asset makes asset.bytes throw.
		TextAsset asset = (TextAsset)Resources.Load(filename) as TextAsset;
		Stream stream = new MemoryStream(asset.bytes);
		
		BinaryFormatter bFormatter = new BinaryFormatter();
		List<T> temp = (List<T>)bFormatter.Deserialize(stream);
		
		return temp;
	}
	
	/**
	 *	List(TextAsset) 로드
	 */
	public List<T> BinaryDeserializeList<T>(TextAsset asset) {
		
		Stream stream = new MemoryStream(asset.bytes);
		
		BinaryFormatter bFormatter = new BinaryFormatter();
		List<T> temp = (List<T>)bFormatter.Deserialize(stream);
		
		return temp;
	}
	
	// Class(바이너리 파일) 저장하기
	public void BinarySerialize<T>(T t, string filename) {
		
		BinaryFormatter formatter = new BinaryFormatter();
		FileStream fs = new FileStream(filename, FileMode.Create);
		
		formatter.Serialize(fs, t);
		fs.Close();
		
	}
	
	// Class(바이너리 파일) 불러오기
	public T BinaryDeserialize<T>(string filename) {
		
		BinaryFormatter formatter = new BinaryFormatter();
		FileStream fs = new FileStream(filename, FileMode.Open);
		
		T t = (T)formatter.Deserialize(fs);
		
		fs.Close();
		
		return t;
	}

}
