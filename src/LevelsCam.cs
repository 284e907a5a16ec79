/*
 * Scrolls a vertical column of level buttons and a background layer by mouse drag, with a decaying
 * glide after release. It can also animate down to a newly unlocked level. LevelsParent moves 1.6
 * units per level index and BacksParent moves that distance divided by BackMoveSpeed, so the
 * background scrolls more slowly. Scrolling is clamped between 0 and the last completed level's
 * offset, read from Manager. LevelToShow, Unlocking and FirstMoveUp are read on enable, so callers
 * set them before activating the object.
 */
using UnityEngine;
using System;
using System.Collections;

public class LevelsCam : MonoBehaviour 
{
    public Transform LevelsParent;
    public Transform BacksParent;
    public Transform CenterPos;
    public Transform[] levelSet;
    public int LevelToShow { get; set; }
    public bool Unlocking { get; set; }
    public bool FirstMoveUp { get; set; }
	public float SlideSpeed = 0.5f;
	public float moveUpSpeed=0.5f;
	public float AutoMoveDecRate=5f;
	public float BackMoveSpeed = 2f;
    private bool moving = false;
    private float dragPos =0f;
    private float maxView=0;
    private bool moveUp = false;
    private float moveSpeed = 0f;
    private float firstMoveSpeed = 0;
    private bool btnUp;
	private float timer;
	private float autoMoveDist;
	private float endPos;
	private bool autoInc;
    private int counter;
    void Awake()
    {
        // Hides each level's inner marker; OnEnable shows it again for reached levels.
        for (int i = 0; i < levelSet.Length; i++)
        {
            levelSet[i].GetChild(0).GetChild(0).GetComponent<Renderer>().enabled = false;
        }
    }
    void OnDisable()
    {
        // Clears these so the next enable starts at the top unless a caller sets them again.
        LevelToShow = 0;
        FirstMoveUp = false;
    }
    void OnEnable()
    {
        moving = false;
        if (Unlocking)
        {
            // The slide starts after half a second and stops one level past LevelToShow, at
            // maxView.
            StartCoroutine(UnlockLevel());
            Unlocking = false;
        }
        maxView = (LevelToShow + 1) * -1.6f;
        timer = 0.0f;
        // Example: LevelToShow 3 with BackMoveSpeed 2 puts LevelsParent at y -4.8 and BacksParent
        // at -2.4.
        LevelsParent.position = new Vector3(LevelsParent.position.x, LevelToShow * -1.6f, LevelsParent.position.z);
        BacksParent.position = new Vector3(BacksParent.position.x, LevelToShow * -(1.6f / BackMoveSpeed), BacksParent.position.z);
        moveSpeed = moveUpSpeed;
        firstMoveSpeed = moveUpSpeed;
        btnUp = false;
        // Levels before lastComplete show as completed and the one at lastComplete as unlocked, so
        // levelSet needs more than lastComplete entries.
        int lastComplete = Manager.Instance.ShowLastCompletedLevel();
        for (int i = 0; i < lastComplete; i++)
        {
            levelSet[i].GetChild(0).GetComponent<tk2dBaseSprite>().SetSprite("CompletedLevel");
            levelSet[i].GetChild(0).GetChild(0).GetComponent<Renderer>().enabled = true;
        }
        levelSet[lastComplete].GetChild(0).GetComponent<tk2dBaseSprite>().SetSprite("UnlockedLevel");

        levelSet[lastComplete].GetChild(0).GetChild(0).GetComponent<Renderer>().enabled = true;
        counter = 0;
    }
    void Update()
    {

        if (moveUp)
        {
            LevelsParent.position -= Vector3.up * moveSpeed * Time.deltaTime;
            BacksParent.position -= Vector3.up * (moveSpeed / BackMoveSpeed) * Time.deltaTime;
            // Speed grows by moveUpSpeed every frame, so the slide speeds up until it snaps to
            // maxView.
            moveSpeed += moveUpSpeed;
            if (LevelsParent.position.y < maxView)
            {
                LevelsParent.position = new Vector3(LevelsParent.position.x, maxView, LevelsParent.position.z);
                Debug.Log("Before: " + BacksParent.position.y);
                Debug.Log("**: " + -(1.6f / BackMoveSpeed));
                BacksParent.position = new Vector3(BacksParent.position.x, maxView / (BackMoveSpeed), BacksParent.position.z);
                Debug.Log("After: " + BacksParent.position.y);
                moveUp = false;
            }
        }
        // Slides down to the last completed level with speed growing by 0.25 per frame, then snaps
        // there and stops.
        if (FirstMoveUp) {
            counter++;
            LevelsParent.position -= Vector3.up * firstMoveSpeed * Time.deltaTime;
            BacksParent.position -= Vector3.up * (firstMoveSpeed / 2) * Time.deltaTime;
            firstMoveSpeed += 0.25f;
            if (LevelsParent.position.y < Manager.Instance.ShowLastCompletedLevel() * -1.6f)
            {
                LevelsParent.position = new Vector3(LevelsParent.position.x, Manager.Instance.ShowLastCompletedLevel() * -1.6f, LevelsParent.position.z);
                BacksParent.position = new Vector3(BacksParent.position.x, Manager.Instance.ShowLastCompletedLevel() * -(1.6f / BackMoveSpeed), BacksParent.position.z);
                FirstMoveUp = false;
            }
        }
        
            if (Input.GetKeyUp(KeyCode.Escape))
            {
                SoundManager.Instance.PlaySound("ButtonClick");
                Manager.Instance.GoToMenu();
            }
            if (Input.GetMouseButtonDown(0))
            {
				moving=true;
                dragPos=Input.mousePosition.y;
				timer=0;
            }
			
            if (Input.GetMouseButtonUp(0))
            {
				btnUp=true;
				// A value below -10000 tells the moving branch to compute the glide distance once
				// on the next frame.
				autoMoveDist=-10001f;
				endPos=Input.mousePosition.y;
				
            }
            if (moving)
            {
                
				if (btnUp) {
					if (autoMoveDist <=-10000f) {
						// The glide distance is the release drag clamped to plus or minus 90, and
						// it shrinks by AutoMoveDecRate each frame toward 0. Example: an upward
						// drag of 200 pixels gives 90, so with rate 5 the list moves 90, 85, ... 5
						// times SlideSpeed over 18 frames.
						autoMoveDist = endPos-dragPos;
						if (autoMoveDist<0 && autoMoveDist<-90f)
						    autoMoveDist=-90f;
						if (autoMoveDist>=0 && autoMoveDist>90f)
						    autoMoveDist=90f;
						if (autoMoveDist > 0)
							autoInc=false;
						else
							autoInc=true;
						timer=10;
					}
					LevelsParent.position += Vector3.up * autoMoveDist*SlideSpeed;
                    BacksParent.position += Vector3.up * autoMoveDist* (SlideSpeed/BackMoveSpeed);
					timer-=AutoMoveDecRate;
					if (!autoInc)
						autoMoveDist-=AutoMoveDecRate;
					else
						autoMoveDist+=AutoMoveDecRate;
					if ((!autoInc && autoMoveDist<= 0)|| (autoInc && autoMoveDist>= 0)){
						moving=false;
						btnUp=false;
					}
				}
				else {
					// While the button is held, the list moves by the pointer's change since the
					// last frame times SlideSpeed.
					var curPos = Input.mousePosition.y;
					if (curPos != dragPos)
					{
						LevelsParent.position += Vector3.up * (curPos - dragPos) * SlideSpeed;
                        BacksParent.position += Vector3.up * (curPos - dragPos) * (SlideSpeed/BackMoveSpeed);
						dragPos = curPos;
					}
				}
				
				// Keeps y between 0 and the last completed level's offset.
				if (LevelsParent.position.y > 0) 
				{
					LevelsParent.position = new Vector3(LevelsParent.position.x, 0, LevelsParent.position.z);
                    BacksParent.position = new Vector3(BacksParent.position.x, 0, BacksParent.position.z);
				}
				
				if (LevelsParent.position.y < Manager.Instance.ShowLastCompletedLevel() * -1.6f) {
					LevelsParent.position = new Vector3(LevelsParent.position.x, Manager.Instance.ShowLastCompletedLevel() * -1.6f, LevelsParent.position.z);
                    BacksParent.position = new Vector3(BacksParent.position.x, Manager.Instance.ShowLastCompletedLevel() * - (1.6f / BackMoveSpeed), BacksParent.position.z);
				}
				
            }
    }
    public void LevelPressed(string levelNum)
    {
        
        SoundManager.Instance.PlaySound("ButtonClick");
        // Levels past the one after the last completed only play the click; Convert.ToInt32 throws
        // on non-numeric text.
        if (Convert.ToInt32(levelNum) > Manager.Instance.ShowLastCompletedLevel() + 1)
        {
        }
        else
        {
            Manager.Instance.GoToGame(levelNum);
        }
    }
    IEnumerator UnlockLevel() 
    {
        yield return new WaitForSeconds(0.5f);
        moveUp = true;
        // Gives the slide time to finish before Manager unlocks the next level.
        yield return new WaitForSeconds(1.5f);
        Manager.Instance.UnlockLevel(LevelToShow+1);
    }
}
