/*
 * Picks one of four background objects by comparing the screen's height-to-width ratio, scaled by
 * 1000 to an integer, with each background's ratio. A match within 5 thousandths is turned on as
 * it is. Otherwise the background with the smallest difference is turned on and stretched
 * vertically to sizeCheck's height. Nothing is shown when root is null.
 */
using UnityEngine;

public class ResizeBG : MonoBehaviour
{
    public UIRoot root;
    public GameObject BG16_9;
    public GameObject BG4_3;
    public GameObject BG18_9;
    public GameObject BG_ipx;
    public UIWidget sizeCheck;
    void Start()
    {
        bool isOn = false;

        BG16_9.SetActive(false);
        BG4_3.SetActive(false);
        BG18_9.SetActive(false);
        BG_ipx.SetActive(false);
        if (root != null)
        {
            //현재 해상도 (ex:1600x1080)
            int X = Screen.width;
            int Y = Screen.height;

            int small;
            int big;
            // Sorting the sides only feeds the loop below; the ratio still uses X and Y as given,
            // so a portrait screen yields a ratio above 1.
            if (X < Y)
            {
                small = X;
                big = Y;
            }
            else
            {
                small = Y;
                big = X;
            }

            //GCD
            int f_a, f_b, f_c;
            f_a = small;
            f_b = big;
            // This is Euclid's algorithm. For 1600x1080 the remainders run 520, 40, 0, so Z is 40,
            // a is 40 and b is 27.
            for (f_c = f_a % f_b; f_c != 0; )
            {
                f_a = f_b;
                f_b = f_c;
                f_c = f_a % f_b;
            }
            int Z = f_b;
            //16:9
            float a = (float)X / (float)Z; // 16
            float b = (float)Y / (float)Z; // 9
            float re16_9 = 0.5625f;
            float re4_3 = 0.75f;
            float re18_9 = 0.5f;
            float reIpx = 0.46182266f;
            float ratio = b / a;//1080/1600
            int re16_9i = (int)(re16_9 * 1000);
            int re4_3i = (int)(re4_3 * 1000);
            int re18_9i = (int)(re18_9 * 1000);
            int reIpxi = (int)(reIpx * 1000);
            // 1080/1600 gives 0.675 and rati 675, against 562, 750, 500 and 461 for the four
            // backgrounds.
            int rati = (int)(ratio * 1000);//0.675
            System.Collections.Generic.List<sizeTemp> list = new System.Collections.Generic.List<sizeTemp>();
            sizeTemp temp = new sizeTemp();
            temp.value = Mathf.Abs(re16_9i - rati);
            temp.obj = BG16_9;
            list.Add(temp);
            temp = new sizeTemp();
            temp.value = Mathf.Abs(re4_3i - rati);
            temp.obj = BG4_3;
            list.Add(temp);
            temp = new sizeTemp();
            temp.value = Mathf.Abs(re18_9i - rati);
            temp.obj = BG18_9;
            list.Add(temp);
            temp = new sizeTemp();
            temp.value = Mathf.Abs(reIpxi - rati);
            temp.obj = BG_ipx;
            list.Add(temp);
            // Checked in this order; 4:3 also passes on exact reduced sides 4 and 3, and only its
            // tolerance includes 5. 1920x1080 gives 562 and picks BG16_9.
            if ((a == 4 && b == 3) || Mathf.Abs(Mathf.Abs(re4_3i) - Mathf.Abs(rati)) <= 5)//res 4:3
            {
                BG4_3.SetActive(true);
                isOn = true;
            }
            else if (Mathf.Abs(Mathf.Abs(re16_9i) - Mathf.Abs(rati)) < 5)//res 16:9
            {
                BG16_9.SetActive(true);
                isOn = true;
            }
            else if (Mathf.Abs(Mathf.Abs(re18_9i) - Mathf.Abs(rati)) < 5)//res 18:9
            {
                BG18_9.SetActive(true);
                isOn = true;
            }
            else if (Mathf.Abs(Mathf.Abs(reIpxi) - Mathf.Abs(rati)) < 5)//res ipx
            {
                BG_ipx.SetActive(true);
                isOn = true;
            }
            if (!isOn)
            {
                int magni = 10000000;
                GameObject useObj = null;
                // A tie goes to the later list entry because of <=. For 675 the differences are
                // 113, 75, 175 and 214, so BG4_3 wins.
                for (int i = 0; i < list.Count; ++i)
                {
                    if (list[i].value <= magni)
                    {
                        magni = list[i].value;
                        useObj = list[i].obj;
                    }
                }

                if (useObj != null)
                {
                    useObj.SetActive(true);
                    UITexture ut = useObj.GetComponent<UITexture>();
                    if (sizeCheck != null)
                    {
                        // Keeps the width and scales the height by sizeCheck's height over the
                        // texture's, so 1200 over 1000 gives 1.2.
                        ut.transform.localScale = new Vector3(1, ((float)sizeCheck.height / ut.height), 1);
                    }

                }

            }

            Debug.Log("Screen.width=>" + Screen.width);
            Debug.Log("Screen.height=>" + Screen.height);
            Debug.Log("w/h=>" + a + "/" + b);
        }
    }
    /// <summary>
    /// Pairs a background with its ratio distance for the fallback search.
    /// </summary>
    private class sizeTemp
    {
        public int value;
        public GameObject obj;
        public sizeTemp()
        {
        }
    }
}
