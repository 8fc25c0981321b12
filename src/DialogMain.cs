/*
 * Draws a debug IMGUI panel where a stage code is typed and one of five step codes is picked, then
 * looks up a dialog for that pair and hands it to the dialog text box. OnGUI parses both inputs
 * into fields and calls StepDialogFind, which asks the PVE info for the dialog units and category
 * code.
 */
using System.Collections.Generic;
using UnityEngine;

public class DialogMain : MonoBehaviour {

	public string m_StepCode;
    public int parseValue;

    public int selectStepCode;

    string[] viewstepcode = { "1", "2", "3", "100", "101" };


    public int parseValeu2 = 1;

    void Awake()
	{
		m_StepCode = "0";
        parseValue = 0;
        selectStepCode = 0;
        parseValeu2 = 1;
     }

	private void Start()
	{		
	}

    private void Update()
    {
    }

    public void StepDialogFind(int stagecode, int stepcode)
    {
        print(" select stage  :  " + stagecode + "    step : " + stepcode);

        List<long> dialogUnitList = new List<long>();
        bool returnB = false;
        long dialogCatCode = 0;
        returnB = GameWorld.Get().GetPveInfo().TestDialog(stagecode, stepcode, out dialogUnitList, out dialogCatCode);

        if (returnB == true)
        {
            print(" dialog exist ");
            DialogUI.Get().textBox.SetData(dialogUnitList, dialogCatCode, null);
        }
        dialogUnitList = null;
    }

    public void OnGUI()
    {
        GUI.Label(new Rect(50, 100, 150, 30), "Stage Code");
        m_StepCode = GUI.TextField(new Rect(210, 100, 100, 30), m_StepCode);
        // Returns the index of the pressed button in viewstepcode, laid out as five columns; index
        // 3 selects "100".
        selectStepCode = GUI.SelectionGrid(new Rect(320, 100, 250, 30), selectStepCode, viewstepcode, 5);

        if (GUI.Button(new Rect(730, 100, 100, 30), "Dialog Play"))
        {
            int.TryParse(m_StepCode, out parseValue);
            // A failed parse also leaves 0, so text such as "abc" stops here too.
            if (parseValue == 0) { 
                print("Step Code is 0 ");
                return;
            }

            int.TryParse(viewstepcode[selectStepCode], out parseValeu2);
            StepDialogFind(parseValue, parseValeu2);
        }
    }
}
