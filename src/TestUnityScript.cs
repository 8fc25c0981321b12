/*
 * Keeps one persistent object that adds total allocated memory, in whole megabytes, to 메모리_그래프
 * every 기록주기 seconds. It also refreshes four inspector fields with the allocated size, the heap
 * size and the Mono heap sizes.
 */
using UnityEngine;
using UnityEngine.Profiling;

public class TestUnityScript : MonoBehaviour
{
	static int count = 0;

	public AnimationCurve 메모리_그래프;

	public long 그래프메모리;
	public long 힙메모리;
	public long 총할당메모리;
	public long 사용중메모리;

	private float nowTime = 0.0f;

	public float 기록주기 = 3.0f;

	public int 기록버퍼사이즈 = 1024;

	private float allTime = 2.0f;

	private int maxKeyLen = 1024;

	~TestUnityScript()
	{
		Debug.Log ( "소멸" );
	}

	public void Awake()
	{
		// The static count lets only the first instance survive scene loads; every later copy
		// destroys itself.
		if ( count == 0 )
		{
			DontDestroyOnLoad ( gameObject );
			maxKeyLen = 기록버퍼사이즈;
			메모리_그래프 = new AnimationCurve();
			메모리_그래프.AddKey(0, Profiler.GetTotalAllocatedMemoryLong () / 1024 / 1024 );
			++count;
		}
		else
		{
			Destroy ( gameObject );
		}
	}

	// Update is called once per frame
	void Update()
	{
		nowTime += Time.deltaTime;
		allTime += Time.deltaTime;

		if ( nowTime >= 기록주기 )
		{
			메모리_그래프.AddKey ( allTime , Profiler.GetTotalAllocatedMemoryLong () / 1024 / 1024 );

			그래프메모리 = Profiler.GetTotalAllocatedMemoryLong () / 1024 / 1024;
			힙메모리 = Profiler.usedHeapSizeLong  / 1024 / 1024;
			총할당메모리 = Profiler.GetMonoHeapSizeLong() / 1024 / 1024;
			사용중메모리 = Profiler.GetMonoUsedSizeLong() / 1024 / 1024;
			nowTime = 0.0f;

			// Removing the oldest key after each add holds the curve at 기록버퍼사이즈 keys at most.
			if ( 메모리_그래프.length > 기록버퍼사이즈 )
			{
				메모리_그래프.RemoveKey ( 0 );
			}
		}
	}
}
