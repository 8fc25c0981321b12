using UnityEngine;

/// <summary>
/// Button that advances to the next stage step; it starts hidden and is shown through ViewNextStep.
/// </summary>
public class PVEStageNext : MonoBehaviour
{
    public UIButton _buttonNextStep;

    void Awake()
    {
        InitializeElement();
    }
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    ///////////////////////////////////////////////////////////////////////////////////////// FUNCTION
    //을리먼트 초기화
    public void InitializeElement()
    {
        _buttonNextStep     = transform.Find(PVEPath._nextstep).GetComponent<UIButton>();
        _buttonNextStep.onClick.Add(new EventDelegate(this, "OnClickNextStep"));
        // Hidden as soon as it is wired, so a step can only be advanced once the game calls
        // ViewNextStep(true).
        _buttonNextStep.gameObject.SetActive(false);
    }

    //다음 스텝 이동
    public void ViewNextStep(bool view)
    {
        _buttonNextStep.gameObject.SetActive(view);
    }

    //다음 스텝이동
    public void OnClickNextStep()
    {
        print("click next step");
        // The button hides itself before the step advances, so a second tap cannot run
        // PVEProcessDo twice for the same step.
        ViewNextStep(false);
        PVEGame.Get().PVEProcessDo();
    }
}
