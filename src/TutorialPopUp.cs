/*
 * Shows a paged tutorial popup that grows in when enabled and shrinks away on Close, passing page
 * text through NBidi's logical-to-visual conversion for display. OnEnable returns to page 0 and
 * shows Next or Ok. NextPressed advances until the last page, where Ok replaces Next, and Ok or
 * Cancel hand closing to MyPlayer.CloseTutorial.
 */
using UnityEngine;
using NBidi;

public class TutorialPopUp : MonoBehaviour {
	
	public Player MyPlayer;
	public Transform NextBtn;
	public Transform OkBtn;
	
	public Transform Shadow;
	
	public tk2dTextMesh Text;
	public Transform Anim;
	
	public string[] PageTexts;
	
	private int currentPage;
	
	bool fadeIn;
	bool fadeOut;
	
	public int PageNumber = 3;
	
	void OnEnable()
	{
		if(PageTexts.Length > 1)
			NextBtn.gameObject.SetActive(true);
		else
			NextBtn.gameObject.SetActive(false);
		
		if(PageTexts.Length > 1)
			OkBtn.gameObject.SetActive(false);
		else
			OkBtn.gameObject.SetActive(true);
		
		currentPage = 0;
		Text.text = NBidi.NBidi.LogicalToVisual(PageTexts[currentPage]);
		
		fadeIn = true;
		fadeOut = false;
	}
	
	// Update is called once per frame
	void Update () {
		if(fadeIn)
		{
			// Grows from the current scale at 5 per second, about 0.2 s from zero, then clamps to
			// 1 and shows the shadow.
			transform.localScale += Vector3.one * Time.deltaTime * 5;
			if(transform.localScale.x >= 1)
			{
				transform.localScale = Vector3.one;
				fadeIn = false;
				
				Shadow.GetComponent<Renderer>().enabled = true;
			}
		}
		if(fadeOut)
		{
			transform.localScale -= Vector3.one * Time.deltaTime * 5;
			if(transform.localScale.x <= 0)
			{
				transform.localScale = Vector3.zero;
				fadeIn = false;
				fadeOut = false;
				// Deactivating ends the fade. The scale stays at zero, which is where the next
				// grow starts.
				gameObject.SetActive(false);
			}
		}
	}
	
	void NextPressed()
	{
		if(Anim.gameObject.activeSelf)
			Anim.gameObject.SetActive(false);
		
		currentPage ++;
		// A page containing "*" shows Anim instead of text, and the next press hides it again.
		if(!PageTexts[currentPage].Contains("*"))
			Text.text = NBidi.NBidi.LogicalToVisual(PageTexts[currentPage]);
		else
		{
			Text.text = string.Empty;
			Anim.gameObject.SetActive(true);
		}
		
		if(currentPage == PageTexts.Length - 1)
		{
			NextBtn.gameObject.SetActive(false);
			OkBtn.gameObject.SetActive(true);
		}
	}
	
	void OkPressed()
	{
		MyPlayer.CloseTutorial();
	}
	
	void CancelPressed()
	{
		MyPlayer.CloseTutorial();
	}
	
	public void Close()
	{
		fadeIn = false;
		fadeOut = true;
		
		Shadow.GetComponent<Renderer>().enabled = false;
	}
}
