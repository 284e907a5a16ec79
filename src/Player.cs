/*
 * Runs one level of a letter-grid word search. StartLevel lays out and fills the pooled grid nodes
 * from a char table, Update turns mouse drags into straight-line selections, and on release
 * FoundWord matches the letters spelled against Words. Nodes are keyed by their "x,y" names, and
 * the same names drive positioning, direction finding and neighbour stepping. A found word is
 * removed from Words, and an empty list ends the level through EndGamePopUp. The paused flag gates
 * all grid input; popups, the shop and the tutorial set it, and their close handlers clear it.
 */
using System.Collections.Generic;
using System.Linq;
using NBidi;
using UnityEngine;

public class Player : MonoBehaviour {

    public Dictionary<string, string[]> MyDict;

    public tk2dBaseSprite BackGround;

    public tk2dBaseSprite UpBanner;
    public tk2dBaseSprite DownBanner;
    public tk2dBaseSprite DownBannerUpBack;

    public Transform NodeHolder;
    public Transform PuzzleTable;

    public tk2dTextMesh WordHelpTxt;
    public tk2dTextMesh ThemeHelpTxt;

    public Transform ThemeHelpBtn;

    public tk2dTextMesh CoinTxt;
    public tk2dTextMesh CoinPerHelpTxt;
    public tk2dTextMesh CoinPerHelpTxt2;

    public InGamePopUp PopUp;
    public RatePopUp HintPopUp;
    public RatePopUp TelegramPopUp;
    public RatePopUp VideoPopUp;

    public tk2dBaseSprite PopUpCandy;
    public tk2dTextMesh PopUpCandyTxt;

    public tk2dTextMesh LevelNumTxt;

    public tk2dBaseSprite WordCounter;
    public tk2dTextMesh WordCounterText;
    /// <summary>
    /// Words still to find in this level. Index 0 is the word the hint reveals, and found entries
    /// are removed, so the next word shifts into index 0.
    /// </summary>
    public List<string> Words { get; set; }

    public int LevelNumber { get; set; }

    /// <summary>
    /// One-based episode. It indexes EpisodeColour as LevelEpisode - 1 and is spliced into sprite
    /// names such as "Episode" + n + "Back", so it must be at least 1 and no larger than
    /// EpisodeColour.Length.
    /// </summary>
    public int LevelEpisode { get; set; }

    public string Theme { get; set; }

    public bool HasVideo { get; set; }

    public EpisodeColours[] EpisodeColour;

    public Transform TutorialPopUp;
    public tk2dTextMesh PopUpLable;

    public WordHelpButton WordHelpBtn;

    /// <summary>
    /// Seconds without a found word before the word hint button starts moving, while the hint is
    /// still unrevealed.
    /// </summary>
    public float FlashTime = 20f;

    /// <summary>
    /// Grid nodes keyed by GameObject name. Names must read "x,y" because StartLevel and the
    /// direction helpers parse coordinates straight from the key.
    /// </summary>
    private Dictionary<string, tk2dTextMesh> nodes = new Dictionary<string, tk2dTextMesh>();
    private Ray ray;
    private RaycastHit hitInfo;
    /// <summary>
    /// Name of the node most recently added to the drag. It is empty between drags, and the raycast
    /// skips it so holding over it does not add it twice.
    /// </summary>
    private string lastSelected = string.Empty;
    /// <summary>
    /// Number of nodes in the current drag. It decides whether a hit is the first node, the
    /// direction-setting second node or a later one, and it picks the click sound.
    /// </summary>
    private int selectCounter;
    private List<string> selectedNodes;
    /// <summary>
    /// Direction fixed by the second node of a drag. Every later node must continue in this
    /// direction.
    /// </summary>
    private Direction selectedDir = Direction.N;
    private int found;

    /// <summary>
    /// While true, Update ignores escape and all grid touches. The timer, the flashing and the coin
    /// label keep updating.
    /// </summary>
    private bool paused;
    private float flashTimer;
    private bool flashing;
    /// <summary>
    /// Set only when a first-time completion earns the reward. PopUpNextPressed reads it to credit
    /// the coins, so the coins arrive when the player leaves the end popup.
    /// </summary>
    private bool addCandy;

    private void Awake() {
        // Registers every child text mesh under its name. Two children with the same name would
        // make Dictionary.Add throw.
        for (int i = 0; i < NodeHolder.GetComponentsInChildren<tk2dTextMesh>().Length; i++) {
            nodes.Add(NodeHolder.GetComponentsInChildren<tk2dTextMesh>()[i].name, NodeHolder.GetComponentsInChildren<tk2dTextMesh>()[i]);
        }
    }

    private void OnEnable() {
        // Input stays blocked until StartLevel unpauses (levels above 1) or CloseTutorial runs.
        paused = true;

        this.TelegramPopUp.gameObject.SetActive(false);
        this.VideoPopUp.gameObject.SetActive(false);
    }


    private void Update() {
        flashTimer += Time.deltaTime;
        // Once FlashTime has passed and the hint label still holds the placeholder that StartLevel
        // assigns, the button starts moving. The flashing flag keeps this from firing again every
        // frame.
        if (flashTimer >= FlashTime && !flashing && WordHelpTxt.text == NBidi.NBidi.LogicalToVisual("راهنمایی")) {
            flashing = true;
            WordHelpBtn.StartMove();
        }

        // Refreshes the label whenever Manager's coin count changes, so spending or buying
        // elsewhere shows up without an explicit call.
        if (CoinTxt.text != Manager.Instance.ShowCoinsCount().ToString()) {
            CoinTxt.text = Manager.Instance.ShowCoinsCount().ToString();
        }

        if (!paused) {

            if (Input.GetKeyUp(KeyCode.Escape)) {
                PausePopUp();
            }

            // Each new press starts a fresh selection, so nodes from an earlier drag never carry
            // over.
            if (Input.GetMouseButtonDown(0)) {
                lastSelected = string.Empty;
                selectCounter = 0;
                selectedNodes = new List<string>();
            }

            if (Input.GetMouseButton(0)) {
                // Casts from this object's camera. The name filter drops the HUD buttons and the
                // node just added, so only new grid nodes go on.
                ray = this.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
                if (Physics.Raycast(ray, out hitInfo) && hitInfo.collider.name != lastSelected &&
                    hitInfo.collider.name != "WordHelpBtn" && hitInfo.collider.name != "ThemeHelpBtn" && hitInfo.collider.name != "CoinBtn" && hitInfo.collider.name != "PauseBtn") {
                    // The first node of a drag is accepted wherever it lies.
                    if (selectCounter <= 0) {
                        lastSelected = hitInfo.collider.name;
                        // Only the pressed colours are painted here. The node's LastBackColour and
                        // LastStrokeColour stay untouched so a failed release can restore them.
                        nodes[lastSelected].transform.Find("Node/Back").GetComponent<tk2dBaseSprite>().color = this.EpisodeColour[this.LevelEpisode - 1].PressedNodeBack;
                        nodes[lastSelected].transform.Find("Node/Stroke").GetComponent<tk2dBaseSprite>().color = this.EpisodeColour[this.LevelEpisode - 1].PressedNodeStroke;
                        selectedNodes.Add(lastSelected);
                        selectCounter ++;
                        // Sounds run Click1 to Click9 as the selection grows, and every node from
                        // the tenth onward reuses Click10.
                        if (selectCounter < 10) {
                            SoundManager.Instance.PlaySound("Click" + selectCounter);
                        } else {
                            SoundManager.Instance.PlaySound("Click10");
                            
                        }
                    } else if (selectCounter == 1 && hitInfo.collider.name == NextPointInDir(lastSelected, FindDir(lastSelected, hitInfo.collider.name))) {
                        // Locks the drag direction, so the selection can only continue in a
                        // straight line.
                        selectedDir = FindDir(lastSelected, hitInfo.collider.name);
                        lastSelected = hitInfo.collider.name;
                        nodes[lastSelected].transform.Find("Node/Back").GetComponent<tk2dBaseSprite>().color = this.EpisodeColour[this.LevelEpisode - 1].PressedNodeBack;
                        nodes[lastSelected].transform.Find("Node/Stroke").GetComponent<tk2dBaseSprite>().color = this.EpisodeColour[this.LevelEpisode - 1].PressedNodeStroke;
                        selectedNodes.Add(lastSelected);
                        selectCounter ++;
                        if (selectCounter < 10) {
                            SoundManager.Instance.PlaySound("Click" + selectCounter);
                        } else {
                            SoundManager.Instance.PlaySound("Click10");
                        }
                    } else if (hitInfo.collider.name == NextPointInDir(lastSelected, selectedDir)) {
                        lastSelected = hitInfo.collider.name;
                        nodes[lastSelected].transform.Find("Node/Back").GetComponent<tk2dBaseSprite>().color = this.EpisodeColour[this.LevelEpisode - 1].PressedNodeBack;
                        nodes[lastSelected].transform.Find("Node/Stroke").GetComponent<tk2dBaseSprite>().color = this.EpisodeColour[this.LevelEpisode - 1].PressedNodeStroke;
                        selectedNodes.Add(lastSelected);
                        selectCounter ++;
                        if (selectCounter < 10) {
                            SoundManager.Instance.PlaySound("Click" + selectCounter);
                        } else {
                            SoundManager.Instance.PlaySound("Click10");
                        }
                    }
                }
            }

            if (Input.GetMouseButtonUp(0)) {
                // Letters are joined in selection order, so a word only matches when dragged from
                // its first letter to its last.
                int wordNum = FoundWord(selectedNodes);

                lastSelected = string.Empty;
                foreach (string node in selectedNodes) {
                    // On a match the found colours are also stored as the node's last colours. A
                    // later failed drag across a shared letter then restores the found look
                    // instead of the default.
                    if (wordNum >= 0) {
                        nodes[node].transform.Find("Node/Back").GetComponent<tk2dBaseSprite>().color = this.EpisodeColour[this.LevelEpisode - 1].FoundNodeBack;
                        nodes[node].transform.Find("Node/Stroke").GetComponent<tk2dBaseSprite>().color = this.EpisodeColour[this.LevelEpisode - 1].FoundNodeStroke;

                        nodes[node].GetComponent<Node>().LastBackColour = this.EpisodeColour[this.LevelEpisode - 1].FoundNodeBack;
                        nodes[node].GetComponent<Node>().LastStrokeColour = this.EpisodeColour[this.LevelEpisode - 1].FoundNodeStroke;
                    } else {
                        nodes[node].transform.Find("Node/Back").GetComponent<tk2dBaseSprite>().color = nodes[node].GetComponent<Node>().LastBackColour;
                        nodes[node].transform.Find("Node/Stroke").GetComponent<tk2dBaseSprite>().color = nodes[node].GetComponent<Node>().LastStrokeColour;
                    }
                }

                if (wordNum >= 0) {
                    SoundManager.Instance.PlaySound("CorrectAnswer");

                    // RemoveAt shifts later words down by one, which keeps Words[0] as the next
                    // hint target.
                    Words.RemoveAt(wordNum);
                    WordCounterText.text = Words.Count.ToString();

                    // Finding any word restarts the idle countdown and stops the moving hint
                    // button.
                    flashing = false;
                    flashTimer = 0f;
                    WordHelpBtn.StopMove();
                    found++;

                    // If the word just found was the hinted one at index 0, the label goes back to
                    // the placeholder so a new hint can be bought. Finding another word leaves a
                    // revealed hint showing, and it stays correct because it is still Words[0].
                    if (wordNum == 0) {
                        WordHelpTxt.text = NBidi.NBidi.LogicalToVisual("راهنمایی");
                    }

                    if (Words.Count <= 0) {
                        SoundManager.Instance.PlaySound("EndLevel");
                        // The reward applies only when this level is the one right after the last
                        // completed level. The check runs before LevelCompleted advances that
                        // count; replays get the plain message.
                        if (LevelNumber == Manager.Instance.ShowLastCompletedLevel() + 1) {
                            addCandy = true;
                            EndGamePopUp(NBidi.NBidi.LogicalToVisual("آفرین!\nکلی آبنبات جایزه گرفتی"), true);
                            Manager.Instance.LevelCompleted(LevelNumber);
                            Manager.Instance.SendGoogleAnalytic("Completed.Level" + LevelNumber, "Complete", "Completed", 1);
                        } else {
                            EndGamePopUp(NBidi.NBidi.LogicalToVisual("آفرین!"), false);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Reads LevelNumber, LevelEpisode, Theme and Words, so those must be set before this call. It
    /// resets the per-level state so the component can be reused for the next level.
    /// </summary>
    public void StartLevel(char[,] myTbl) {
        flashTimer = 0f;
        flashing = false;

        Manager.Instance.CheckAd(Manager.Instance.InGameAdZone, true);

        this.LevelNumTxt.text = NBidi.NBidi.LogicalToVisual(this.Theme);

        this.LevelNumTxt.color = this.EpisodeColour[LevelEpisode - 1].Font;
        this.WordCounter.color = this.EpisodeColour[LevelEpisode - 1].FoundNodeBack;

        lastSelected = string.Empty;
        selectCounter = 0;
        addCandy = false;
        found = 0;

        this.PopUpLable.text = NBidi.NBidi.LogicalToVisual("مرحله " + LevelNumber);

        this.ThemeHelpBtn.gameObject.SetActive(false);
        this.ThemeHelpTxt.text = NBidi.NBidi.LogicalToVisual(Theme);
        this.WordHelpTxt.text = NBidi.NBidi.LogicalToVisual("راهنمایی");
        this.CoinTxt.text = Manager.Instance.ShowCoinsCount().ToString();
        this.CoinPerHelpTxt.text = Manager.Instance.ShowCoinsPerHelpCount().ToString();
        this.CoinPerHelpTxt2.text = Manager.Instance.ShowCoinsPerHelpCount().ToString();

        this.BackGround.SetSprite("Episode" + (this.LevelEpisode) + "Back");
        this.UpBanner.SetSprite("Episode" + (this.LevelEpisode) + "UpBanner");
        this.DownBanner.SetSprite("Episode" + (this.LevelEpisode) + "DownBanner");
        this.DownBannerUpBack.SetSprite("Episode" + (this.LevelEpisode) + "UpBanner");

        // Splits 7.2 world units across the table's first dimension only, so the grid is assumed
        // square. With 6 cells, pieceScale is 1.2 and myPointXY is -3.0, giving centres from -3.0
        // to 3.0.
        float pieceScale = 7.2f / myTbl.GetLength(0);
        float myPointXY = -3.6f + (pieceScale / 2);

        // Every pooled node is repositioned, recoloured and hidden. Only cells inside the table
        // are shown again below, so leftover nodes from a larger earlier grid stay hidden.
        foreach (KeyValuePair<string, tk2dTextMesh> node in nodes) {
            string[] myPoints = node.Key.Split(',');

            node.Value.gameObject.SetActive(true);
            // The y value is negated, so a larger second coordinate sits lower on screen.
            // NextPointInDir and FindDir rely on this when they treat a smaller y as north.
            node.Value.transform.position = new Vector3(System.Convert.ToInt32(myPoints[0]) * pieceScale + myPointXY, -(System.Convert.ToInt32(myPoints[1]) * pieceScale + myPointXY), node.Value.transform.position.z);
            node.Value.GetComponent<BoxCollider>().size = new Vector3(pieceScale, pieceScale, 0);

            // Works out to 4 / n. For a 6-wide table this is about 0.667, which shrinks the nodes
            // to fit the 7.2-unit span.
            float picScale = 720f / (myTbl.GetLength(0) * 180);
            node.Value.transform.localScale = new Vector3(picScale, picScale, 1);
            // This second assignment sets the collider to 1.25 by 1.25 in local units, and it
            // scales along with the node's transform.
            node.Value.GetComponent<BoxCollider>().size = Vector3.right * 1.25f + Vector3.up * 1.25f;
            node.Value.gameObject.SetActive(false);

            node.Value.transform.Find("Node/Back").GetComponent<tk2dBaseSprite>().color = this.EpisodeColour[this.LevelEpisode - 1].NodeBack;
            node.Value.transform.Find("Node/Stroke").GetComponent<tk2dBaseSprite>().color = this.EpisodeColour[this.LevelEpisode - 1].NodeStroke;
            // Resetting the stored colours clears found colours left over from a previous level.
            node.Value.GetComponent<Node>().LastBackColour = this.EpisodeColour[this.LevelEpisode - 1].NodeBack;
            node.Value.GetComponent<Node>().LastStrokeColour = this.EpisodeColour[this.LevelEpisode - 1].NodeStroke;
        }

        this.WordCounterText.text = Words.Count.ToString();

        for (int i = 0; i < myTbl.GetLength(0); i++) {
            for (int j = 0; j < myTbl.GetLength(1); j++) {
                // The pool must contain a node named "i,j" for every table cell, or the indexer
                // throws.
                nodes[i + "," + j].gameObject.SetActive(true);

                nodes[i + "," + j].text = myTbl[i, j].ToString();
                // The letter sprite is looked up by the character itself, so each letter that can
                // appear needs a sprite of that name.
                nodes[i + "," + j].transform.Find("Node/Letter").GetComponent<tk2dBaseSprite>().SetSprite(nodes[i + "," + j].text);
            }
        }

        // Level 1 stays paused behind the tutorial until CloseTutorial runs.
        if (LevelNumber > 1) {
            paused = false;
        } else {
            this.TutorialPopUp.gameObject.SetActive(true);
        }

        this.HintPopUp.gameObject.SetActive(false);
    }

    /// <summary>
    /// Parses "x,y" and steps one cell in the given direction. North lowers y to match the grid's
    /// downward y. For example, "2,3" with Sw gives "1,4". A result off the grid simply never
    /// matches a node name.
    /// </summary>
    private string NextPointInDir(string point, Direction dir) {
        int checkX = 0, checkY = 0;

        string[] points = point.Split(',');
        checkX = System.Convert.ToInt32(points[0]);
        checkY= System.Convert.ToInt32(points[1]);

        switch (dir) {
            case Direction.E:
                checkX ++;
                break;
            case Direction.N:
                checkY --;
                break;
            case Direction.Ne:
                checkY --;
                checkX ++;
                break;
            case Direction.Nw:
                checkY --;
                checkX --;
                break;
            case Direction.S:
                checkY ++;
                break;
            case Direction.Se:
                checkY ++;
                checkX ++;
                break;
            case Direction.Sw:
                checkY ++;
                checkX --;
                break;
            case Direction.W:
                checkX --;
                break;
        }

        return checkX + "," + checkY;
    }

    /// <summary>
    /// Uses only the signs of the coordinate differences, not the distance, so "0,0" to "3,1" gives
    /// Se. The caller checks adjacency through NextPointInDir. Identical points fall to S.
    /// </summary>
    private Direction FindDir(string point1, string point2) {
        Direction dir = Direction.W;
        int x1 = 0, y1 = 0;

        string[] points = point1.Split(',');
        x1 = System.Convert.ToInt32(points[0]);
        y1 = System.Convert.ToInt32(points[1]);

        int x2 = 0, y2 = 0;

        string[] points2 = point2.Split(',');
        x2 = System.Convert.ToInt32(points2[0]);
        y2 = System.Convert.ToInt32(points2[1]);

        if (x1 == x2) {
            if (y1 > y2) {
                dir = Direction.N;
            } else {
                dir = Direction.S;
            }
        } else if (y1 == y2) {
            if (x1 > x2) {
                dir = Direction.W;
            } else {
                dir = Direction.E;
            }
        } else {
            if (x1 > x2) {
                if (y1 > y2) {
                    dir = Direction.Nw;
                } else {
                    dir = Direction.Sw;
                }
            } else {
                if (y1 > y2) {
                    dir = Direction.Ne;
                } else {
                    dir = Direction.Se;
                }
            }
        }
        return dir;
    }

    /// <summary>
    /// Returns the index of the first word equal to the spelled string, or -1 if none. With
    /// duplicate words, the first copy is the one removed.
    /// </summary>
    private int FoundWord(List<string> selected) {
        string selectedWord = string.Empty;
        foreach (var select in selected) {
            selectedWord += nodes[select].text;
        }

        for (int i = 0; i < Words.Count; i ++) {
            if (Words[i] == selectedWord) {
                return i;
            }
        }

        return -1;
    }

    private bool IsSelectable(string nodeName) {
        if (lastSelected == string.Empty) {
            return true;
        } else {
            if (nodes[nodeName].transform.Find("Node/Back").GetComponent<tk2dBaseSprite>().color == this.EpisodeColour[this.LevelEpisode - 1].PressedNodeBack) {
                return false;
            } else {
                string[] temp = lastSelected.Split(',');
                int X = System.Convert.ToInt32(temp[0]);
                int Y = System.Convert.ToInt32(temp[1]);

                if (nodeName == (X + 1) + "," + Y ||
                    nodeName == X + "," + (Y + 1) ||
                    nodeName == (X - 1) + "," + Y ||
                    nodeName == X + "," + (Y - 1) ||
                    nodeName == (X + 1) + "," + (Y + 1) ||
                    nodeName == (X - 1) + "," + (Y - 1) ||
                    nodeName == (X + 1) + "," + (Y - 1) ||
                    nodeName == (X - 1) + "," + (Y + 1)) {
                    return true;
                } else {
                    return false;
                }
            }
        }
    }

    /// <summary>
    /// Acts only while the hint is unrevealed. Without video, a balance equal to the price is
    /// enough; the coins are spent and Words[0] is shown. Otherwise a toast appears and the shop
    /// opens, which pauses input. With video, HintPopUp is shown and no coins are spent here.
    /// </summary>
    private void ShowWordHelp() {
        if (WordHelpTxt.text == NBidi.NBidi.LogicalToVisual("راهنمایی")) {
            if (!this.HasVideo) {
                if (Manager.Instance.ShowCoinsCount() - Manager.Instance.ShowCoinsPerHelpCount() >= 0) {
                    Manager.Instance.UseCoins(Manager.Instance.ShowCoinsPerHelpCount());
                    WordHelpTxt.text = NBidi.NBidi.LogicalToVisual(Words[0]);
                } else {
                    UnityAndroid.MakeToast("آبنبات کافی ندارید!", Toast.LENGTH_SHORT);
                    this.OpenShop();
                }
            } else {
                this.HintPopUp.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Closes the hint popup before asking Manager for the video. Any reward depends on what
    /// Manager does afterwards.
    /// </summary>
    private void HintVideo() {
        this.HintPopUp.Close();
        Manager.Instance.ShowVideoForHint();
    }

    /// <summary>
    /// The countdown and the flashing are reset even when the purchase fails. Only a successful
    /// purchase reveals Words[0] and sends the analytics event.
    /// </summary>
    private void HintCandy() {
        flashing = false;
        flashTimer = 0f;
        WordHelpBtn.StopMove();

        if (WordHelpTxt.text == NBidi.NBidi.LogicalToVisual("راهنمایی")) {
            SoundManager.Instance.PlaySound("ButtonClick");
            if (Manager.Instance.ShowCoinsCount() - Manager.Instance.ShowCoinsPerHelpCount() >= 0) {
                Manager.Instance.UseCoins(Manager.Instance.ShowCoinsPerHelpCount());
                WordHelpTxt.text = NBidi.NBidi.LogicalToVisual(Words[0]);
                Manager.Instance.SendGoogleAnalytic("Help.Level" + LevelNumber, "Help", "Help", 1);
            } else {
                UnityAndroid.MakeToast("آبنبات کافی ندارید!", Toast.LENGTH_SHORT);
                this.OpenShop();
            }
        }
    }

    /// <summary>
    /// Credits one level's coin reward, closes the video popup and returns to the level list for
    /// this level.
    /// </summary>
    public void VideoFinished() {
        Manager.Instance.AddCoins(Manager.Instance.ShowCoinsPerlevelCount());
        this.VideoPopUp.Close();
        Manager.Instance.GoToLevels(LevelNumber);
    }

    /// <summary>
    /// Works only while the theme label holds its placeholder text. A successful purchase swaps in
    /// Theme and hides the button, so the help cannot be bought twice.
    /// </summary>
    private void ShowThemeHelp() {
        if (ThemeHelpTxt.text == NBidi.NBidi.LogicalToVisual("        موضوع")) {
            if (Manager.Instance.ShowCoinsCount() - Manager.Instance.ShowCoinsPerHelpCount() >= 0) {
                Manager.Instance.UseCoins(Manager.Instance.ShowCoinsPerHelpCount());
                ThemeHelpTxt.text = NBidi.NBidi.LogicalToVisual(Theme);
                this.ThemeHelpBtn.gameObject.SetActive(false);
            } else {
                UnityAndroid.MakeToast("آبنبات کافی ندارید!", Toast.LENGTH_SHORT);
                this.OpenShop();
            }
        }
    }

    /// <summary>
    /// Pauses input while the shop is open. ShopClosed is the matching call that resumes it.
    /// </summary>
    private void OpenShop() {
        paused = true;
        SoundManager.Instance.PlaySound("ButtonClick");
        Manager.Instance.OpenShop();
    }

    public void ShopClosed() {
        paused = false;
    }

    /// <summary>
    /// The parameter shadows the field of the same name. True shows "+" and the per-level reward;
    /// false leaves the text empty. The candy sprite is shown in both cases.
    /// </summary>
    private void EndGamePopUp(string txt, bool addCandy) {
        this.PopUp.gameObject.SetActive(true);
        this.PopUp.EndGame(txt);
        paused = true;

        if (addCandy)  {
            this.PopUpCandyTxt.text = "+" + Manager.Instance.ShowCoinsPerlevelCount();
            this.PopUpCandy.gameObject.SetActive(true);
        } else {
            this.PopUpCandyTxt.text = string.Empty;
            this.PopUpCandy.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Shares the end-game popup object, clearing the candy text so no stale reward shows.
    /// </summary>
    private void PausePopUp() {
        this.PopUp.gameObject.SetActive(true);
        this.PopUpCandyTxt.text = string.Empty;
        this.PopUpCandy.gameObject.SetActive(true);
        this.PopUp.Pause();
        paused = true;
    }

    private void PopUpBackPressed() {
        SoundManager.Instance.PlaySound("ButtonClick");
        this.PopUp.gameObject.SetActive(false);
        Manager.Instance.GoToLevels(LevelNumber);
    }

    /// <summary>
    /// Level rewards are credited here, not when the last word is found. A player who has not
    /// joined, with at least 15 levels done, sees TelegramPopUp when Random.Range(0, 10) gives 0 or
    /// 1 (2 in 10), and still gets the reward first.
    /// </summary>
    private void PopUpNextPressed() {
        SoundManager.Instance.PlaySound("ButtonClick");
        this.PopUp.gameObject.SetActive(false);

        if (!Manager.Instance.IsJoined() && Manager.Instance.ShowLastCompletedLevel() >= 15 && Random.Range(0, 10) <= 1) {
            if (addCandy)
                Manager.Instance.AddCoins(Manager.Instance.ShowCoinsPerlevelCount());
            this.TelegramPopUp.gameObject.SetActive(true);
        } else if (addCandy) {
            Manager.Instance.AddCoins(Manager.Instance.ShowCoinsPerlevelCount());
            // After a rewarded completion, the video offer is shown when HasVideo is set;
            // otherwise the game returns to the level list.
            if (this.HasVideo)
                this.VideoPopUp.gameObject.SetActive(true);
            else
                Manager.Instance.GoToLevels(LevelNumber);
        } else {
            Manager.Instance.GoToLevels(LevelNumber);
        }

    }

    private void ClosePopUp() {
        SoundManager.Instance.PlaySound("ButtonClick");
        this.PopUp.GetComponent<InGamePopUp>().Close();
        // Resumes input after the popup's own close starts.
        paused = false;
    }

    public void CloseTutorial() {
        SoundManager.Instance.PlaySound("ButtonClick");
        this.TutorialPopUp.GetComponent<TutorialPopUp>().Close();
        paused = false;
    }

    private void PauseBtnPressed() {
        // The guard stops the pause popup from reopening while any popup or the shop has input
        // paused.
        if (!paused) {
            this.PausePopUp();
        }
    }

    private void TelegramClosePressed() {
        SoundManager.Instance.PlaySound("ButtonClick");
        this.TelegramPopUp.Close();
        Manager.Instance.GoToLevels(LevelNumber);
    }

    /// <summary>
    /// Marks the player as joined so the offer's condition in PopUpNextPressed fails from then on.
    /// It also grants 500 coins and returns to the level list.
    /// </summary>
    private void TelegramJoinPressed() {
        SoundManager.Instance.PlaySound("ButtonClick");
        this.TelegramPopUp.Close();

        Application.OpenURL("https://telegram.me/joinchat/YOUR_INVITE_CODE");
        Manager.Instance.Joined();
        Manager.Instance.AddCoins(500);
        Manager.Instance.GoToLevels(LevelNumber);
    }

    private void VideoClosePressed() {
        SoundManager.Instance.PlaySound("ButtonClick");
        this.VideoPopUp.Close();
        Manager.Instance.GoToLevels(LevelNumber);
    }

    /// <summary>
    /// Leaves the video popup open. VideoFinished is what closes it and credits the coins.
    /// </summary>
    private void VideoShowPressed() {
        SoundManager.Instance.PlaySound("ButtonClick");
        Manager.Instance.ShowVideoForHint();
    }

}

public class Point {

    public Point(int x, int y) {
        this.X = x;
        this.Y = y;
    }

    public int X { get; set; }

    public int Y { get; set; }

}
