/*
 * Handles the Escape key on menu screens by reading script.droidTrack, a screen code kept on
 * MenuLogic, and calling the MenuLogic method that leaves that screen. Awake finds the MenuLogic
 * object and resets the code to 0. Start waits one frame and sets the code from which track panel
 * is active. About 1.5 seconds later AllowButton lets Update react. Update runs a screen's exit
 * only when the UI-Manager object is active, no secret unlock is open, the store object is
 * inactive and MenuLogic.isBusy is false. Main fills script from the object Awake found, so it
 * must run after Awake.
 */
using UnityEngine;
using System.Collections;


[System.Serializable]
public class AndroidBack : MonoBehaviour
{
	public GameObject menuLogicPrefab ;
	public MenuLogic script ;

    /// <summary>
    /// Cases 1 and 2 clear this and allowControlStart sets it again 0.7 s later, so repeated
    /// presses in that window do nothing.
    /// </summary>
    public bool allowControl;
    public GameObject ObjectTrack;
    public GameObject ObjectTrackCareer;
    private GameObject UIManager;
    /// <summary>
    /// Stays true until AllowButton runs, and while it is true Update ignores every key.
    /// </summary>
    bool disableStart = true;
    public GameObject storeActive;

    public void Awake()
    {
	 menuLogicPrefab = GameObject.Find("MenuLogic");
        
        allowControl = true;
        disableStart = true;
        script.droidTrack = 0;
    }

    public IEnumerator Start()
    {
        bool oldActive = true;
        this.UIManager = GameObject.Find("/UI-Manager");

        yield return null;

        // Comparing with oldActive (true) just tests whether the object is active.
        if (ObjectTrack.active == oldActive)
        {
            script.droidTrack = 2;
        }
        // The career check runs half a second after the quick-race check, so if both objects are
        // active the final code is 9.
        yield return new WaitForSeconds(0.5f);
        if (ObjectTrackCareer.active == oldActive)
        {
            script.droidTrack = 9;
        }
        // Counting the earlier half-second wait, input opens about 1.5 s after Start begins.
        Invoke("AllowButton", 1);
    }

    public void AllowButton()
    {
        disableStart = false;
    }

    public void Update()
    {

		float triggerleft = Input.GetAxis("triggerleft");
		float triggerright = Input.GetAxis("triggerright") ; 
	
		
        if (!disableStart)
        {
            if (UIManager.active && !script.inSecretUnlock)
            {
                if (Input.GetKeyUp(KeyCode.Escape))
                {
					
                    if (MenuLogic.isBusy) return;

                    if (storeActive.active) return;
					
                    switch (script.droidTrack)
                    {
                        // Code 0 is the value Awake sets, so Escape quits the application unless
                        // Start or other code has changed the code.
                        case 0: Application.Quit(); break;

                        case 1:
                            if (allowControl)
                            {
                                if (script.secondPlayerSelection) script.resetPlayerOneSelection();
                                else
                                {
                                    script.leaveQuickRace();
                                    allowControl = false;
                                    Invoke("allowControlStart", 0.7f);
                                }
                            };
                            break;

                        case 2:
                            if (allowControl)
                            {
                                script.GoToQuickRaceCarSelect();
                                allowControl = false;
                                Invoke("allowControlStart", 0.7f);
                            };
                            break;

                        case 3: script.leaveOptions(); break;

                        case 4: script.leaveMPLogin(); break;

                        case 5: script.leaveJoinPanel(); break;

                        case 6: script.closeHostPanel(); break;

                        case 7:
                            // With a sponsorship open, one press both closes it and leaves the
                            // career screen.
                            if (script.sponsorReturn != string.Empty) script.CloseSponsorship();
                            script.leaveCareer();
                            break;

                        case 8:
                            // An open purchase result dialog takes precedence, then a sponsorship
                            // opened from the garage or cup select, and only then does the press
                            // leave the garage.
                            if (script.careerPurchaseFail.IsShowing || script.careerPurchaseSuccess.IsShowing)
                                script.cancelCareerPurchase();
                            else if (script.sponsorReturn == "garage")  script.CloseSponsorship();
                            else if (script.sponsorReturn == "cupselect") script.CloseSponsorship();
                            else
                                script.leaveGarage();
                            break;

                        case 9:
                            if (script.sponsorReturn == "cup") script.CloseSponsorship();
                            script.leaveCups();
                            break;

                        case 10: script.cancelCareerPurchase(); break;

                        case 11: script.closeCarSuggestion(); break;


                    }
                }
			

            }
            else
            {
                // This branch runs while the UI-Manager is inactive or a secret unlock is open,
                // and here only code 10 responds, by closing the sponsorship.
                if (storeActive.active) return;
                if (script.droidTrack == 10)
                {
                    if (Input.GetKeyUp(KeyCode.Escape))
                    {
                        if (MenuLogic.isBusy) return;
                        script.CloseSponsorship();
                    }

                }

            }
        }



    }

    public void allowControlStart()
    {
        allowControl = true;
    }
	
	
	public void Main(){
	
		 script = (MenuLogic) menuLogicPrefab.GetComponent (typeof(MenuLogic)) as MenuLogic;
		
	}
}
