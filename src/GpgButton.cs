/*
 * Controls the visibility of one button that opens the Google Play achievement screen. The button
 * is shown only when the Google Play manager exists and reports a successful login. If a tutorial
 * manager exists, it must also be neither playing nor in its Expansion state. Start applies this
 * rule once on scene start. ButtonSetActive applies it again, using the caller's value when
 * showing is allowed. A click forwards to the manager, which itself ignores the request unless
 * logged in.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using GpgsApi = GooglePlayGames.PlayGamesPlatform;

public class GpgButton : MonoBehaviour {
        private static GpgButton instance = null;

        public GameObject Gbutton;

        public static GpgButton Get()
        {
                return instance;
        }

        void Awake()
        {
                instance = this;
        }

        void Start()
        {
                if (Gbutton != null)
                {
                        Gbutton.SetActive(false);

                        // The tutorial check takes priority: while the tutorial is playing or in
                        // Expansion, the login state is not consulted.
                        if ((TutorialManager.Get() != null))
                        {
                                if ((TutorialManager.Get().isPlay() || TutorialManager.Get().Expansion()))
                                {  // 튜토리얼, 튜토리얼이후 다음게임은 무조건 숨김
                                        Gbutton.SetActive(false);
                                }
                                else if ((GooglePlayManager.Get() != null && GooglePlayManager.Get().CheckLogin()))
                                {
                                        Gbutton.SetActive(true);
                                }
                                else
                                {
                                        Gbutton.SetActive(false);
                                }
                        }
                        else if ((GooglePlayManager.Get() != null && GooglePlayManager.Get().CheckLogin()))
                        {
                                Gbutton.SetActive(true);
                        }
                        else
                        {
                                Gbutton.SetActive(false);
                        }
                }
        }

        /// <summary>
        /// how is only a request: it takes effect when the tutorial and login checks allow the
        /// button, and otherwise the button is hidden regardless.
        /// </summary>
        public void ButtonSetActive(bool how)
        {
                if ((TutorialManager.Get() != null))
                {
                        if ((TutorialManager.Get().isPlay() || TutorialManager.Get().Expansion()))
                        {  // 튜토리얼, 튜토리얼이후 다음게임은 무조건 숨김
                                Gbutton.SetActive(false);
                        }
                        else if ((GooglePlayManager.Get() != null && GooglePlayManager.Get().CheckLogin()))
                        {
                                Gbutton.SetActive(how);
                        }
                        else
                        {
                                Gbutton.SetActive(false);
                        }
                }
                else if ((GooglePlayManager.Get() != null && GooglePlayManager.Get().CheckLogin()))
                {
                        Gbutton.SetActive(how);
                }
                else
                {
                        Gbutton.SetActive(false);
                }
        }

        public void OnButtonClick()
        {
                if (GooglePlayManager.Get() != null)
                {
                        // ShowAchievementUI does nothing while the manager's login flag is false.
                        GooglePlayManager.Get().ShowAchievementUI();
                }
        }
}
