/*
 * Shows a spinning progress indicator and a level title while a grid is built. It starts the level
 * on MyPlayer once DataReady has delivered the grid and at least WaitTime seconds have passed
 * since activation, then deactivates itself so the next enable resets the state.
 */
using UnityEngine;
using System;

public class LoadingPage : MonoBehaviour 
{
    public Player MyPlayer;
	public float RotateSpeed=0.5f;
	public float WaitTime = 1.0f;
    public int LevelNumber { get; set; }
    public int WordsCount { get; set; } //WordsCount For Title
    public Transform Progress;
    public tk2dTextMesh Text;
    //Private Variables
    private bool dataReceived;
    private char[,] tableData;
    private float timer;
    private int showingLevelNumber;

    void OnEnable()
    {
        Progress.transform.rotation = Quaternion.identity;
        dataReceived = false;
        timer = 0;
        showingLevelNumber = LevelNumber;
        // LogicalToVisual reorders the right-to-left title for display.
        Text.text = NBidi.NBidi.LogicalToVisual(MyPlayer.Theme+"   ("+WordsCount+" کلمه)");
    }
    void Update()
    {
        timer += Time.deltaTime;
        // Turns by RotateSpeed degrees each frame, so the spin rate depends on frame rate.
        Progress.transform.rotation *= Quaternion.Euler(0, 0, RotateSpeed);
        if (dataReceived && timer >= WaitTime)
        {
            StartGame();
        }
        // Updates the title when LevelNumber changes while shown.
        if (showingLevelNumber != LevelNumber)
        {
            showingLevelNumber = LevelNumber;
            Text.text = NBidi.NBidi.LogicalToVisual(MyPlayer.Theme + "   (" + WordsCount + " کلمه)");
        }
    }

    public void DataReady(char[,] myTbl){
		tableData = myTbl;
		dataReceived = true;
	}
	private void StartGame(){
		MyPlayer.StartLevel(tableData);
		gameObject.SetActive(false);
	}
}
