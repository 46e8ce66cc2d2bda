/*
 * Runs the tile board of a two-word name puzzle: tapped tiles fly to the next free slot of two
 * rows, can be tapped back off, and placements are checked against LevelControllerScript.firstName
 * and secondName. For each slot, the static lists firstWord and secondWord hold a tile index, -1
 * when empty or -2 when locked, and FIRST and SECOND mark filled slots. FindNextPosition turns
 * these into nextPosition, one index across both rows. Tap handlers and three paid hints edit
 * these tables, refresh nextPosition and often call IsSolved, which triggers the win or
 * wrong-answer feedback, while tutorial stage flags in GameControllerScript gate most handlers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lives as a component whose public methods take tk2dUIItem taps or are called as hints. SolveAll
/// also expects a LevelControllerScript on the same GameObject.
/// </summary>
public class ButtonMovingScript : MonoBehaviour
{
    /// <summary>
    /// Slot markers for the first word: a tile placed in first-row slot i is sent to
    /// firstRow[i].transform.position, and the hint copies also take that marker's local rotation.
    /// </summary>
    public GameObject[] firstRow;
    /// <summary>
    /// Slot markers for the second word. They are indexed by nextPosition minus FIRST.Length, so
    /// second-row slot 0 follows the last first-row slot in the combined index.
    /// </summary>
    public GameObject[] secondRow;
    public GameObject LetterPrefab;
    /// <summary>
    /// The tappable tiles. Every table here refers to a tile by its index in this array, which
    /// SetGameObject derives from the tile's name. Start lays out the first half in the upper row
    /// and the second half in the lower, so with an odd count the last tile is not positioned by
    /// Start.
    /// </summary>
    public ButtonControllerScript[] letters = new ButtonControllerScript[12];
    /// <summary>
    /// Supplies lettersPlacesFirstRow and lettersPlacesSecondRow, whose activeSelf decides which
    /// slots are in play, and isDaily and _iDailyProgress, which choose the reward in IsSolved and
    /// AddNextLetter.
    /// </summary>
    public LevelControllerScript levelController;
    /// <summary>
    /// Step counter for RoundTwoProgress, starting at 1. Being static, it keeps its value across
    /// instances, and nothing in this class sets it back.
    /// </summary>
    public static int TUTORIAL_SECOND_ROUND_PROGRESS = 1;

    [HideInInspector]
    public List<GameObject> instentiatedObjects = new List<GameObject>();


    private Vector3 endPoint;
    private float yAxis = 0f;
    private float xAxis = 0f;
    private float zAxis = 0f;

    private bool moving = false;

    private int letterId;
    private int currentlyActive;

    private int timer;

    private bool removing;

    private bool isActive;

    private int firstNameCount;
    private int secondNameCount;


    /// <summary>
    /// One entry per first-row slot: the index into letters of the tile sitting there, -1 when
    /// empty, or -2 when locked (a gray copy from AddOneLetter or a correct tile confirmed by
    /// RemoveWrongLetter). This class only overwrites existing entries, so Count is the number of
    /// first-row slots its loops walk.
    /// </summary>
    public static List<int> firstWord = new List<int>();
    /// <summary>
    /// Same encoding as firstWord for the second row. Being static, both lists are shared with
    /// every other instance and are read by index alongside SECOND.
    /// </summary>
    public static List<int> secondWord = new List<int>();

    /// <summary>
    /// True where a first-row slot holds a tile or a locked entry, so FindNextPosition passes over
    /// it. Its Length is the point at which nextPosition moves on to the second row.
    /// </summary>
    public static bool[] FIRST;
    /// <summary>
    /// Filled flags for the second row. FIRST.Length plus SECOND.Length is the value nextPosition
    /// takes when every active slot is filled.
    /// </summary>
    public static bool[] SECOND;

    /// <summary>
    /// Index of the tile the tutorial hand points at when it deliberately shows a non-matching
    /// tile. Guards in SetGameObject then accept only this tile.
    /// </summary>
    private int idOfHandPosition;

    /// <summary>
    /// Combined slot index written only by FindNextPosition and read everywhere else. For example,
    /// with 4 first-row and 3 second-row slots, values 0 to 3 are the first row, 4 to 6 are
    /// second-row slots 0 to 2, and 7 means every active slot is full.
    /// </summary>
    private int nextPosition = 0;

    /// <summary>
    /// Set by IsSolved and AddNextLetter when both rows match the names. While it is true, both
    /// removal handlers do nothing.
    /// </summary>
    public static bool IS_SOLVED = false;

    /// <summary>
    /// True only while AddNextLetter is placing tiles. Both removal handlers return while it is
    /// set.
    /// </summary>
    public static bool SOLVE_ALL_STARTED = false;

    private bool isSelected;

    /// <summary>
    /// Makes SetGameObject ignore taps for the whole AddNextLetter run, including its final 0.4
    /// second wait, so taps cannot write into the slot tables the coroutine is filling.
    /// </summary>
    private bool _isRunningSolving = false;

    /// <summary>
    /// Seconds summed by Update while the timer reads zero. Reaching just over 1 second drops the
    /// tiles.
    /// </summary>
    private float counter = 0f;
    /// <summary>
    /// Armed by Update whenever the timer is above zero and cleared after the drop, so tiles drop
    /// once per time-out rather than every second.
    /// </summary>
    private bool _ready = false;

    // Use this for initialization
    void Start()
    {

        // With 12 tiles, x runs -4.9, -3.5, -2.1, -0.7, 0.7, 2.1. Tile i goes to the upper row at
        // local y 0.9 and tile i + 6 to the lower row at y -0.7, both at z -0.5.
        float x = -4.9f;
        for (int i = 0; i < letters.Length / 2; i++)
        {
            letters[i].transform.localPosition = new Vector3(x, 0.9f, -0.5f);
            letters[i + letters.Length / 2].transform.localPosition = new Vector3(x, -0.7f, -0.5f);
            x += 1.4f;
        }
    }

    /// <summary>
    /// Handles a tap on a starting tile. It works out which tile was tapped, lets tutorial guards
    /// veto the tap, moves the tile to the slot at nextPosition, writes it into the slot tables and
    /// checks the answer.
    /// </summary>
    private void SetGameObject(tk2dUIItem item)
    {
        string name = item.name;
        name = name.Replace("Letter", string.Empty);
        // Tile names are one-based, so "Letter1" becomes index 0 and "Letter12" becomes 11.
        // int.Parse throws if the text left after removing "Letter" is not a number.
        letterId = int.Parse(name) - 1;
        // Each guard in this block refuses the tap for one tutorial step, which is read from a
        // combination of stage flags. The nextPosition used here is the value left by the last
        // FindNextPosition call.
        if (GameControllerScript.Instance.tutorial)
        {

            // With stages 2, 7 and 9 on, a tap aimed at the last first-row slot is accepted only
            // from the tile the hand points at, idOfHandPosition.
            if (nextPosition == LevelControllerScript.firstName.Length - 1 && GameControllerScript.Instance.tutorialStage2 && letterId != idOfHandPosition && GameControllerScript.Instance.tutorialStage7 && GameControllerScript.Instance.tutorialStage9)
            {
                return;
            }
            // With stages 1 to 3 off and stages 4, 7 and 9 on, taps are refused unless
            // nextPosition is the last first-row slot.
            if (!GameControllerScript.Instance.tutorialStage2 && !GameControllerScript.Instance.tutorialStage1 && nextPosition != LevelControllerScript.firstName.Length - 1 && !GameControllerScript.Instance.tutorialStage3 && GameControllerScript.Instance.tutorialStage4 && GameControllerScript.Instance.tutorialStage7 && GameControllerScript.Instance.tutorialStage9)
            {
                return;
            }
            // While stage 5 is on with stages 1 to 4 off and stages 7 and 9 on, every tile tap is
            // refused.
            if (GameControllerScript.Instance.tutorialStage5 && !GameControllerScript.Instance.tutorialStage1 && !GameControllerScript.Instance.tutorialStage2 && !GameControllerScript.Instance.tutorialStage3 && !GameControllerScript.Instance.tutorialStage4 && GameControllerScript.Instance.tutorialStage7 && GameControllerScript.Instance.tutorialStage9)
            {
                return;
            }
            // With stages 1 to 5 off and stages 7 and 9 on, only the tile at idOfHandPosition is
            // accepted.
            if (!GameControllerScript.Instance.tutorialStage5 && !GameControllerScript.Instance.tutorialStage1 && !GameControllerScript.Instance.tutorialStage2 && !GameControllerScript.Instance.tutorialStage3 && !GameControllerScript.Instance.tutorialStage4 && letterId != idOfHandPosition && GameControllerScript.Instance.tutorialStage7 && GameControllerScript.Instance.tutorialStage9)
            {
                return;
            }
            // When stage 9 is the only stage still on among stages 1 to 9, every tile tap is
            // refused.
            if (!GameControllerScript.Instance.tutorialStage5 && !GameControllerScript.Instance.tutorialStage1 && !GameControllerScript.Instance.tutorialStage2 && !GameControllerScript.Instance.tutorialStage3 && !GameControllerScript.Instance.tutorialStage4 && !GameControllerScript.Instance.tutorialStage7 && !GameControllerScript.Instance.tutorialStage6 && !GameControllerScript.Instance.tutorialStage8 && GameControllerScript.Instance.tutorialStage9)
            {
                return;
            }
            // While stages 1, 7 and 9 are on and the target is not the last first-row slot, a tile
            // whose first character differs from the name character at nextPosition is refused, so
            // only the matching tile can be placed.
            if (GameControllerScript.Instance.tutorialStage1 && letters[letterId].GetComponentInChildren<tk2dTextMesh>().text[0] != LevelControllerScript.firstName[nextPosition] && nextPosition < LevelControllerScript.firstName.Length - 1 && GameControllerScript.Instance.tutorialStage7 && GameControllerScript.Instance.tutorialStage9)
            {
                return;
            }
            print(6);
        }
        // Taps are dropped while the SolveAll coroutine runs, since both would write the same slot
        // tables and nextPosition.
        if (_isRunningSolving)
        {
            return;
        }
        // Any accepted tap resets this flag, which RemoveWrongLetter sets to true.
        HintButtonsController.CANNOT_PRESS_SECOND_HINT = false;
        // Recomputed here rather than trusting the stored value, so the target is the current
        // first free active slot.
        FindNextPosition();

        // The tile itself can refuse through CanBeClicked. A refused tap leaves the tables and
        // nextPosition untouched.
        if (!letters[letterId].CanBeClicked())
        {
            return;
        }

        // Turns the combined index into a row slot. When every slot is full, the tap does nothing.
        if (nextPosition < FIRST.Length)
        {
            endPoint = firstRow[nextPosition].transform.position;
        }
        else if (nextPosition < FIRST.Length + SECOND.Length)
        {
            endPoint = secondRow[nextPosition - FIRST.Length].transform.position;
        }
        else
        {
            return;
        }

        // The move is skipped for a tile already listed in either word, but the table writes below
        // do not depend on this check.
        if (!firstWord.Contains(letterId) && !secondWord.Contains(letterId))
        {
            letters[letterId].MoveToPosition(endPoint);
        }

        // In the tutorial's second round (stage 6 on, stages 1 to 5 off), each placement advances
        // the hand through RoundTwoProgress. It reads nextPosition while it still names the slot
        // being filled.
        if (!GameControllerScript.Instance.tutorialStage5 && !GameControllerScript.Instance.tutorialStage1 && !GameControllerScript.Instance.tutorialStage2 && !GameControllerScript.Instance.tutorialStage3 && !GameControllerScript.Instance.tutorialStage4 && GameControllerScript.Instance.tutorialStage6)
        {
            RoundTwoProgress();
        }

        // nextPosition still names the slot just filled, and FIRST.Length splits it into a row and
        // an offset. For example, with 4 first-row slots, the value 5 writes secondWord[1] and
        // SECOND[1].
        if (nextPosition >= FIRST.Length)
        {
            secondWord[nextPosition - FIRST.Length] = letterId;
            SECOND[nextPosition - FIRST.Length] = true;
        }
        else
        {
            firstWord[nextPosition] = letterId;
            FIRST[nextPosition] = true;
            if (GameControllerScript.Instance.tutorialStage1)
            {
                // This call runs before FindNextPosition below, so nextPosition still names the
                // slot just filled, and MoveHandToNextPos reads the name character for the slot
                // after it.
                MoveHandToNextPos();
            }
        }

        LevelControllerScript.AddedLetter = true;
        // Moves nextPosition past the slot just filled and any further filled or inactive slots
        // before the answer is checked.
        FindNextPosition();
        // IsSolved drops the stones and plays their sound on a correct answer.
        IsSolved();
    }

    public void MoveGameObjectBack()
    {
        moving = false;
    }

    /// <summary>
    /// Handles a tap on a first-row slot button, whose name is its one-based slot number. It sends
    /// the tile in that slot back to its starting spot unless the slot is locked, the tile refuses
    /// or play is frozen.
    /// </summary>
    public void RemoveLastStone(tk2dUIItem item)
    {
        // In tutorial stage 3, only slot buttons numbered firstName.Length or higher respond. With
        // a five-character name, "1" to "4" are ignored and "5" works. This int.Parse throws on a
        // non-numeric name.
        if (GameControllerScript.Instance.tutorialStage3 && int.Parse(item.name) < LevelControllerScript.firstName.Length)
        {
            return;
        }
        // These three guards block removal whenever a later stage is still on after the one before
        // it has been cleared: stage 6 after 5, stage 7 after 6 and stage 8 after 7.
        if (!GameControllerScript.Instance.tutorialStage5 && GameControllerScript.Instance.tutorialStage6)
        {
            return;
        }
        if (!GameControllerScript.Instance.tutorialStage6 && GameControllerScript.Instance.tutorialStage7)
        {
            return;
        }
        if (!GameControllerScript.Instance.tutorialStage7 && GameControllerScript.Instance.tutorialStage8)
        {
            return;
        }
        // No removals happen once the timer reads zero, while SolveAll is placing tiles, or after
        // the answer is solved.
        if (GameControllerScript.Instance.timer == 0)
        {
            return;
        }
        if (SOLVE_ALL_STARTED)
        {
            return;
        }
        if (IS_SOLVED)
        {
            return;
        }
        // An open wrong-answer display is closed before the slot is looked at, even if nothing
        // ends up being removed.
        if (GameControllerScript.Instance.wrongAnswerIn)
        {
            GameControllerScript.Instance.WrongAnswerOut();
        }
        int actualLetterNum;
        // When the name is not a number, TryParse leaves 0 and the decrement is skipped, so slot 0
        // is used. A name of "3" gives slot 2.
        bool parseSuccess = int.TryParse(item.gameObject.name, out actualLetterNum);
        if (parseSuccess)
            actualLetterNum--;
        if (FIRST[actualLetterNum])
        {
            // A locked slot (-2) keeps its copy or confirmed tile, which this tap never removes.
            // The tile itself can also refuse through CanBeRemoved.
            if (firstWord[actualLetterNum] != -2 && letters[firstWord[actualLetterNum]].CanBeRemoved())
            {
                letters[firstWord[actualLetterNum]].MoveToStarter();
                FIRST[actualLetterNum] = false;
                // FindNextPosition reads only FIRST, SECOND and the slot markers, so clearing
                // FIRST first is enough for the freed slot to become nextPosition. Writing -1
                // afterwards does not change the result.
                FindNextPosition();
                firstWord[actualLetterNum] = -1;
                AudioControllerScript.Instance.PlayRemoving();
            }
        }

        // The first removal tap during tutorial stage 2 ends that stage and moves the hand on.
        // This happens even when the tapped slot was empty.
        if (GameControllerScript.Instance.tutorialStage2)
        {
            GameControllerScript.Instance.tutorialStage2 = false;
            MoveHandToNextPos();
        }
    }

    /// <summary>
    /// The cheapest hint, costing 2. It puts one gray copy of the correct text into the first slot
    /// that is active, not locked, and either empty or holding the wrong text, searching the first
    /// row before the second, and then checks the answer.
    /// </summary>
    public void AddOneLetter(tk2dUIItem item)
    {
        // Refused while stage 6 is on after stage 5 has been cleared.
        if (!GameControllerScript.Instance.tutorialStage5 && GameControllerScript.Instance.tutorialStage6)
        {
            return;
        }
        // The stage 5 step is taken before the hint count is checked, so the tutorial advances
        // even when the player cannot pay.
        if(GameControllerScript.Instance.tutorialStage5)
        {
            GameControllerScript.Instance.tutorialStage5 = false;
            RoundTwoProgress();
        }

        // With fewer than 2 hints, nothing is charged or placed.
        if (GameControllerScript.Instance.hintCount < 2)
        {
            return;
        }
        if (GameControllerScript.Instance.timer == 0)
        {
            return;
        }
        if (!GameControllerScript.Instance.tutorialStage7 && GameControllerScript.Instance.tutorialStage8)
        {
            return;
        }
        if (!GameControllerScript.Instance.tutorialStage8 && GameControllerScript.Instance.tutorialStage9)
        {
            return;
        }
        // Payment is taken before any slot is searched, so if no slot qualifies the hints are
        // spent with nothing placed.
        AudioControllerScript.Instance.PlayUseHint1Sound();
        GameControllerScript.Instance.hintCount -= 2;
        GameControllerScript.Instance.SetHint();
        GameControllerScript.Instance.SaveHints();
        for (int i = 0; i < firstWord.Count; i++)
        {
            if (levelController.lettersPlacesFirstRow[i].activeSelf)
            {
                if (firstWord[i] != -2)
                {
                    // A slot needs help when it is empty (-1) or its tile's text differs from
                    // CellText for that slot. Locked slots were already passed over by the check
                    // above.
                    if (firstWord[i] == -1 || letters[firstWord[i]].GetComponentInChildren<tk2dTextMesh>().text != LevelControllerScript.CellText(LevelControllerScript.firstName, i))
                    {
                        // Searches the tiles for one whose text is the slot's expected text. That
                        // text depends on whether the name contains an apostrophe, as the branches
                        // below show.
                        for (int j = 0; j < letters.Length; j++)
                        {
                            // When the name has an apostrophe, the apostrophe and the character
                            // after it share one tile and one slot. For a slot at an apostrophe,
                            // the expected text is those two characters; otherwise it is character
                            // i of the name with apostrophes removed.
                            if (LevelControllerScript.firstName.Contains("'"))
                            {
                                if (LevelControllerScript.firstName[i] == '\'')
                                {
                                    if (letters[j].GetComponentInChildren<tk2dTextMesh>().text == LevelControllerScript.firstName[i].ToString() + LevelControllerScript.firstName[i + 1].ToString())
                                    {

                                        // A pooled copy is shown instead of the real tile.
                                        // Parenting it to the hint button and zeroing its local
                                        // position puts it at the button, and unparenting keeps
                                        // that world position before the copy is scaled down and
                                        // tinted gray.
                                        GameObject letter = PullingController.Instance.GetLetter();
                                        letter.GetComponentInChildren<tk2dTextMesh>().text = LevelControllerScript.firstName[i].ToString() + LevelControllerScript.firstName[i + 1].ToString();
                                        letter.transform.parent = item.transform;
                                        letter.transform.localPosition = Vector3.zero;
                                        letter.transform.parent = null;
                                        letter.transform.localScale = new Vector3(0.7f, 0.7f, 1f);
                                        letter.GetComponentInChildren<tk2dSlicedSprite>().color = new Color32(106, 116, 118, 255);
                                        Vector3 position = Vector3.zero;
                                        Quaternion rotation = new Quaternion(0f, 0f, 0f, 0f);
                                        position = firstRow[i].transform.position;
                                        rotation = firstRow[i].transform.localRotation;

                                        // A real tile already in the slot (index 0 or above)
                                        // failed the text check, so it goes back to its starting
                                        // spot before the slot is locked.
                                        if (firstWord[i] > -1)
                                        {
                                            letters[firstWord[i]].MoveToStarter();
                                        }
                                        FIRST[i] = true;
                                        // -2 locks the slot. Removal taps, RemoveWrongLetter,
                                        // SolveAll and later AddOneLetter calls all pass over it,
                                        // and IsSolved takes its text from the name.
                                        firstWord[i] = -2;
                                        // The copy's target depth is fixed at -1.3 instead of the
                                        // slot marker's own z.
                                        position.z = -1.3f;
                                        letter.GetComponent<InstantiatedLetterScript>().MoveToPosition(position, rotation);
                                        instentiatedObjects.Add(letter);
                                        // The first matching tile still at its starting spot is
                                        // sent away with MoveDown, and that ends the search. A
                                        // matching tile away from its starting spot does not end
                                        // it.
                                        if (letters[j].IsInStarter())
                                        {
                                            letters[j].MoveDown();
                                            break;
                                        }
                                    }
                                }
                                else
                                {
                                    // For example, with the name "D'AN" the slots expect "D", "'A"
                                    // and "N". Slots 0 and 2 read "DAN"[0] and "DAN"[2], while
                                    // slot 1 sees the apostrophe at name[1] and takes name[1] and
                                    // name[2].
                                    string withoutApostrof = LevelControllerScript.firstName.Replace("'", string.Empty);
                                    if (letters[j].GetComponentInChildren<tk2dTextMesh>().text == withoutApostrof[i].ToString())
                                    {

                                        GameObject letter = PullingController.Instance.GetLetter();
                                        letter.GetComponentInChildren<tk2dTextMesh>().text = withoutApostrof[i].ToString();
                                        letter.transform.parent = item.transform;
                                        letter.transform.localPosition = Vector3.zero;
                                        letter.transform.parent = null;
                                        letter.transform.localScale = new Vector3(0.7f, 0.7f, 1f);
                                        letter.GetComponentInChildren<tk2dSlicedSprite>().color = new Color32(106, 116, 118, 255);
                                        Vector3 position = Vector3.zero;
                                        Quaternion rotation = new Quaternion(0f, 0f, 0f, 0f);
                                        position = firstRow[i].transform.position;
                                        rotation = firstRow[i].transform.localRotation;

                                        if (firstWord[i] > -1)
                                        {
                                            letters[firstWord[i]].MoveToStarter();
                                        }
                                        FIRST[i] = true;
                                        firstWord[i] = -2;
                                        position.z = -1.3f;
                                        letter.GetComponent<InstantiatedLetterScript>().MoveToPosition(position, rotation);
                                        instentiatedObjects.Add(letter);
                                        if (letters[j].IsInStarter())
                                        {
                                            letters[j].MoveDown();
                                            break;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                if (letters[j].GetComponentInChildren<tk2dTextMesh>().text == LevelControllerScript.firstName[i].ToString())
                                {

                                    GameObject letter = PullingController.Instance.GetLetter();
                                    letter.GetComponentInChildren<tk2dTextMesh>().text = LevelControllerScript.firstName[i].ToString();
                                    letter.transform.parent = item.transform;
                                    letter.transform.localPosition = Vector3.zero;
                                    letter.transform.parent = null;
                                    letter.transform.localScale = new Vector3(0.7f, 0.7f, 1f);
                                    letter.GetComponentInChildren<tk2dSlicedSprite>().color = new Color32(106, 116, 118, 255);
                                    Vector3 position = Vector3.zero;
                                    Quaternion rotation = new Quaternion(0f, 0f, 0f, 0f);
                                    position = firstRow[i].transform.position;
                                    rotation = firstRow[i].transform.localRotation;

                                    if (firstWord[i] > -1)
                                    {
                                        letters[firstWord[i]].MoveToStarter();
                                    }
                                    FIRST[i] = true;
                                    firstWord[i] = -2;
                                    position.z = -1.3f;
                                    letter.GetComponent<InstantiatedLetterScript>().MoveToPosition(position, rotation);
                                    instentiatedObjects.Add(letter);
                                    if (letters[j].IsInStarter())
                                    {
                                        letters[j].MoveDown();
                                        break;
                                    }
                                }
                            }
                        }
                        // Returning here means at most one slot is helped per call, and no
                        // second-row slot gets help while any first-row slot still needs it.
                        IsSolved();
                        return;
                    }
                }
            }

        }

        // Reached only when no first-row slot needed help. The same steps follow for the second
        // row, using secondName, secondRow, SECOND and secondWord.
        for (int i = 0; i < secondWord.Count; i++)
        {
            if (levelController.lettersPlacesSecondRow[i].activeSelf)
            {
                if (secondWord[i] != -2)
                {
                    if (secondWord[i] == -1 || letters[secondWord[i]].GetComponentInChildren<tk2dTextMesh>().text != LevelControllerScript.CellText(LevelControllerScript.secondName, i))
                    {
                        for (int j = 0; j < letters.Length; j++)
                        {
                            if (LevelControllerScript.secondName.Contains("'"))
                            {
                                if (LevelControllerScript.secondName[i] == '\'')
                                {
                                    if (letters[j].GetComponentInChildren<tk2dTextMesh>().text == LevelControllerScript.secondName[i].ToString() + LevelControllerScript.secondName[i + 1].ToString())
                                    {

                                        GameObject letter = PullingController.Instance.GetLetter();
                                        letter.GetComponentInChildren<tk2dTextMesh>().text = LevelControllerScript.secondName[i].ToString() + LevelControllerScript.secondName[i + 1].ToString();
                                        letter.transform.parent = item.transform;
                                        letter.transform.localPosition = Vector3.zero;
                                        letter.transform.parent = null;
                                        letter.transform.localScale = new Vector3(0.7f, 0.7f, 1f);
                                        letter.GetComponentInChildren<tk2dSlicedSprite>().color = new Color32(106, 116, 118, 255);
                                        Vector3 position = Vector3.zero;
                                        Quaternion rotation = new Quaternion(0f, 0f, 0f, 0f);
                                        position = secondRow[i].transform.position;
                                        rotation = secondRow[i].transform.localRotation;
                                        if (secondWord[i] > -1)
                                        {
                                            letters[secondWord[i]].MoveToStarter();
                                        }
                                        SECOND[i] = true;
                                        secondWord[i] = -2;
                                        position.z = -1.3f;
                                        letter.GetComponent<InstantiatedLetterScript>().MoveToPosition(position, rotation);
                                        instentiatedObjects.Add(letter);
                                        if (letters[j].IsInStarter())
                                        {
                                            letters[j].MoveDown();
                                            break;
                                        }
                                    }
                                }
                                else
                                {
                                    string withoutApostrof = LevelControllerScript.secondName.Replace("'", string.Empty);
                                    if (letters[j].GetComponentInChildren<tk2dTextMesh>().text == withoutApostrof[i].ToString())
                                    {

                                        GameObject letter = PullingController.Instance.GetLetter();
                                        letter.GetComponentInChildren<tk2dTextMesh>().text = withoutApostrof[i].ToString();
                                        letter.transform.parent = item.transform;
                                        letter.transform.localPosition = Vector3.zero;
                                        letter.transform.parent = null;
                                        letter.transform.localScale = new Vector3(0.7f, 0.7f, 1f);
                                        letter.GetComponentInChildren<tk2dSlicedSprite>().color = new Color32(106, 116, 118, 255);
                                        Vector3 position = Vector3.zero;
                                        Quaternion rotation = new Quaternion(0f, 0f, 0f, 0f);
                                        position = secondRow[i].transform.position;
                                        rotation = secondRow[i].transform.localRotation;
                                        if (secondWord[i] > -1)
                                        {
                                            letters[secondWord[i]].MoveToStarter();
                                        }
                                        SECOND[i] = true;
                                        secondWord[i] = -2;
                                        position.z = -1.3f;
                                        letter.GetComponent<InstantiatedLetterScript>().MoveToPosition(position, rotation);
                                        instentiatedObjects.Add(letter);
                                        if (letters[j].IsInStarter())
                                        {
                                            letters[j].MoveDown();
                                            break;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                if (letters[j].GetComponentInChildren<tk2dTextMesh>().text == LevelControllerScript.secondName[i].ToString())
                                {

                                    GameObject letter = PullingController.Instance.GetLetter();
                                    letter.GetComponentInChildren<tk2dTextMesh>().text = LevelControllerScript.secondName[i].ToString();
                                    letter.transform.parent = item.transform;
                                    letter.transform.localPosition = Vector3.zero;
                                    letter.transform.parent = null;
                                    letter.transform.localScale = new Vector3(0.7f, 0.7f, 1f);
                                    letter.GetComponentInChildren<tk2dSlicedSprite>().color = new Color32(106, 116, 118, 255);
                                    Vector3 position = Vector3.zero;
                                    Quaternion rotation = new Quaternion(0f, 0f, 0f, 0f);
                                    position = secondRow[i].transform.position;
                                    rotation = secondRow[i].transform.localRotation;
                                    if (secondWord[i] > -1)
                                    {
                                        letters[secondWord[i]].MoveToStarter();
                                    }
                                    SECOND[i] = true;
                                    secondWord[i] = -2;
                                    position.z = -1.3f;
                                    letter.GetComponent<InstantiatedLetterScript>().MoveToPosition(position, rotation);
                                    instentiatedObjects.Add(letter);
                                    if (letters[j].IsInStarter())
                                    {
                                        letters[j].MoveDown();
                                        break;
                                    }
                                }
                            }
                        }
                        IsSolved();
                        return;
                    }
                }
            }

        }
    }

    /// <summary>
    /// The second hint, costing 5. Every placed tile whose text is wrong for its slot goes back to
    /// its starting spot, and every correct one stays, turns gray and is locked as -2. Unlike
    /// AddOneLetter, it ends without calling IsSolved.
    /// </summary>
    public void RemoveWrongLetter()
    {
        // Refused outright in tutorial stages 5 and 6.
        if (GameControllerScript.Instance.tutorialStage5 || GameControllerScript.Instance.tutorialStage6)
        {
            return;
        }
        if (GameControllerScript.Instance.hintCount < 5)
        {
            return;
        }
        // Stage 8 ends and the hand moves to the third hint before the timer check, so this also
        // happens when the timer has run out.
        if(GameControllerScript.Instance.tutorialStage8)
        {
            GameControllerScript.Instance.tutorialStage8 = false;
            GameControllerScript.Instance.MoveToThirdHintPos();
        }
        if (GameControllerScript.Instance.timer == 0)
        {
            return;
        }
        AudioControllerScript.Instance.PlayUseHint2Sound();
        // This flag stays true until the next accepted tile tap in SetGameObject sets it back to
        // false.
        HintButtonsController.CANNOT_PRESS_SECOND_HINT = true;
        GameControllerScript.Instance.hintCount -= 5;
        GameControllerScript.Instance.SetHint();
        GameControllerScript.Instance.SaveHints();

        // Set when at least one correct tile is locked, so the locked sound plays once after both
        // rows instead of once per tile.
        bool anyLocked = false;

        if (GameControllerScript.Instance.wrongAnswerIn)
        {
            GameControllerScript.Instance.WrongAnswerOut();
        }
        for (int i = 0; i < firstWord.Count; i++)
        {
            // Only real tiles are judged. Empty (-1) and locked (-2) slots are left as they are.
            if (firstWord[i] > -1)
            {
                // The expected text for a slot follows the same apostrophe mapping as
                // AddOneLetter: two characters at an apostrophe, otherwise character i of the
                // apostrophe-free name.
                if (LevelControllerScript.firstName.Contains("'"))
                {
                    if (LevelControllerScript.firstName[i] == '\'')
                    {
                        if (letters[firstWord[i]].GetComponentInChildren<tk2dTextMesh>().text != LevelControllerScript.firstName[i].ToString() + LevelControllerScript.firstName[i + 1].ToString())
                        {
                            letters[firstWord[i]].MoveToStarter();
                            FIRST[i] = false;
                            // FindNextPosition runs for each freed slot, and the last call after
                            // both loops settles nextPosition on the first free active slot.
                            FindNextPosition();
                            firstWord[i] = -1;
                        }
                        else
                        {
                            // The correct tile stays in place with FIRST[i] still true, but its
                            // index is dropped from firstWord, so removal taps, which skip -2, can
                            // no longer take it off.
                            letters[firstWord[i]].GetComponentInChildren<tk2dSlicedSprite>().color = new Color32(106, 116, 118, 255);
                            firstWord[i] = -2;
                            anyLocked = true;
                        }
                    }
                    else
                    {
                        string withoutApostrof = LevelControllerScript.firstName.Replace("'", string.Empty);
                        if (letters[firstWord[i]].GetComponentInChildren<tk2dTextMesh>().text != withoutApostrof[i].ToString())
                        {
                            letters[firstWord[i]].MoveToStarter();
                            FIRST[i] = false;
                            FindNextPosition();
                            firstWord[i] = -1;
                        }
                        else
                        {
                            letters[firstWord[i]].GetComponentInChildren<tk2dSlicedSprite>().color = new Color32(106, 116, 118, 255);
                            firstWord[i] = -2;
                            anyLocked = true;
                        }
                    }
                }
                else
                {
                    if (letters[firstWord[i]].GetComponentInChildren<tk2dTextMesh>().text != LevelControllerScript.firstName[i].ToString())
                    {
                        letters[firstWord[i]].MoveToStarter();
                        FIRST[i] = false;
                        FindNextPosition();
                        firstWord[i] = -1;
                    }
                    else
                    {
                        letters[firstWord[i]].GetComponentInChildren<tk2dSlicedSprite>().color = new Color32(106, 116, 118, 255);
                        firstWord[i] = -2;
                        anyLocked = true;
                    }
                }
            }
        }

        // The same judging for the second row against secondName, with SECOND and secondWord.
        for (int i = 0; i < secondWord.Count; i++)
        {
            if (secondWord[i] > -1)
            {
                if (LevelControllerScript.secondName.Contains("'"))
                {
                    if (LevelControllerScript.secondName[i] == '\'')
                    {
                        if (letters[secondWord[i]].GetComponentInChildren<tk2dTextMesh>().text != LevelControllerScript.secondName[i].ToString() + LevelControllerScript.secondName[i + 1].ToString())
                        {
                            letters[secondWord[i]].MoveToStarter();
                            SECOND[i] = false;
                            FindNextPosition();
                            secondWord[i] = -1;
                        }
                        else
                        {
                            letters[secondWord[i]].GetComponentInChildren<tk2dSlicedSprite>().color = new Color32(106, 116, 118, 255);
                            secondWord[i] = -2;
                            anyLocked = true;
                        }
                    }
                    else
                    {
                        string withoutApostrof = LevelControllerScript.secondName.Replace("'", string.Empty);
                        if (letters[secondWord[i]].GetComponentInChildren<tk2dTextMesh>().text != withoutApostrof[i].ToString())
                        {
                            letters[secondWord[i]].MoveToStarter();
                            SECOND[i] = false;
                            FindNextPosition();
                            secondWord[i] = -1;
                        }
                        else
                        {
                            letters[secondWord[i]].GetComponentInChildren<tk2dSlicedSprite>().color = new Color32(106, 116, 118, 255);
                            secondWord[i] = -2;
                            anyLocked = true;
                        }
                    }
                }
                else
                {
                    if (letters[secondWord[i]].GetComponentInChildren<tk2dTextMesh>().text != LevelControllerScript.secondName[i].ToString())
                    {
                        letters[secondWord[i]].MoveToStarter();
                        SECOND[i] = false;
                        FindNextPosition();
                        secondWord[i] = -1;
                    }
                    else
                    {
                        letters[secondWord[i]].GetComponentInChildren<tk2dSlicedSprite>().color = new Color32(106, 116, 118, 255);
                        secondWord[i] = -2;
                        anyLocked = true;
                    }
                }
            }
        }
        // The locked sound plays only if at least one correct tile was found in either row.
        if (anyLocked)
        {
            AudioControllerScript.Instance.PlayLockedSound();
        }
        FindNextPosition();
    }

    /// <summary>
    /// Removal tap for a second-row slot button. The one-based number in the name is decremented
    /// and then reduced by 9, so a button named "10" gives 9 and then second-row slot 0, and "12"
    /// gives slot 2.
    /// </summary>
    public void RemoveLastStoneSecondRow(tk2dUIItem item)
    {
        // Unlike RemoveLastStone, no tutorial stage guards apply here; only the timer, SolveAll
        // and solved checks do.
        if (GameControllerScript.Instance.timer == 0)
        {
            return;
        }
        if (SOLVE_ALL_STARTED)
        {
            return;
        }
        if (IS_SOLVED)
        {
            return;
        }
        if (GameControllerScript.Instance.wrongAnswerIn)
        {
            GameControllerScript.Instance.WrongAnswerOut();
        }
        int actualLetterNumber;
        bool parseSuccess = int.TryParse(item.gameObject.name, out actualLetterNumber);
        if (parseSuccess)
            actualLetterNumber--;
        print(actualLetterNumber);

        if (SECOND[actualLetterNumber - 9])
        {
            print("index" + secondWord[actualLetterNumber - 9]);
            // A locked slot (-2) keeps its copy or confirmed tile. Any other filled slot is freed
            // and its tile sent back.
            if (secondWord[actualLetterNumber - 9] != -2)
            {
                letters[secondWord[actualLetterNumber - 9]].MoveToStarter();
                SECOND[actualLetterNumber - 9] = false;
                FindNextPosition();
                secondWord[actualLetterNumber - 9] = -1;
                AudioControllerScript.Instance.PlayRemoving();
            }
        }
    }

    /// <summary>
    /// Rebuilds each row as a string and compares it with the names. Placed tiles give their text,
    /// inactive slots a space, locked slots text taken from the name, and empty active slots
    /// nothing. On a match it freezes the board and grants the round's reward; on a full but wrong
    /// answer it shows wrong-answer feedback.
    /// </summary>
    public void IsSolved()
    {
        string firstRowString = string.Empty;
        string secondRowString = string.Empty;
        int apostrophePairs = 0;
        for (int i = 0; i < firstWord.Count; i++)
        {
            if (firstWord[i] > -1)
            {
                firstRowString += letters[firstWord[i]].GetComponentInChildren<tk2dTextMesh>().text;
            }
            else if (!levelController.lettersPlacesFirstRow[i].activeSelf)
            {
                // An inactive slot gives a space, so a row can match only if the name has a space
                // at that position. An empty active slot adds nothing, which keeps an unfinished
                // row shorter than the name.
                firstRowString += " ";
            }
            // Locked copies have no entry in letters, so their text is taken from the name itself.
            // apostrophePairs counts apostrophe pairs already written, which shifts later indexes
            // into the name by one character each.
            if (firstWord[i] == -2)
            {
                if (LevelControllerScript.firstName[i] == '\'')
                {
                    firstRowString += LevelControllerScript.firstName[i] + string.Empty + LevelControllerScript.firstName[i + 1];
                    apostrophePairs++;
                }
                else
                {
                    // For example, with "D'AN" and all three slots locked, slot 0 gives name[0]
                    // "D". Slot 1 finds the apostrophe, adds "'A" and raises apostrophePairs to 1,
                    // and slot 2 gives name[2 + 1] "N".
                    firstRowString += LevelControllerScript.firstName[i + apostrophePairs];
                }
            }
        }
        for (int i = 0; i < secondWord.Count; i++)
        {
            if (secondWord[i] > -1)
            {
                secondRowString += letters[secondWord[i]].GetComponentInChildren<tk2dTextMesh>().text;
            }
            else if (!levelController.lettersPlacesSecondRow[i].activeSelf)
            {
                secondRowString += " ";
            }
            // The second row takes the text of a locked slot from CellText, rather than from the
            // inline apostrophe count used for the first row.
            if (secondWord[i] == -2)
            {
                secondRowString += LevelControllerScript.CellText(LevelControllerScript.secondName, i);
            }
        }


        // A plain ordinal, case-sensitive comparison of both rows at once, with apostrophes inside
        // tile texts included in the strings.
        if (firstRowString == LevelControllerScript.firstName && secondRowString == LevelControllerScript.secondName)
        {

            // Once this is set, removal taps are ignored. The timer is stopped and every tile is
            // sent down with MoveDown.
            IS_SOLVED = true;
            if (GameControllerScript.Instance.wrongAnswerIn)
            {
                GameControllerScript.Instance.WrongAnswerOut();
            }
            GameControllerScript.Instance.timerRunning = false;
            AudioControllerScript.Instance.PlayRocksFallDown();
            for (int i = 0; i < letters.Length; i++)
            {
                letters[i].MoveDown();
            }

            // Daily levels: rounds 1 to 4 call CorrectAnswerIn with the round number and round 5
            // calls CompletedIn(5), but only when currentRound is above _iDailyProgress. A round
            // already counted falls to the plain CorrectAnswerIn() without setting
            // canInstantiateHints; for example, round 3 with _iDailyProgress 3 takes that last
            // branch.
            if (levelController.isDaily)
            {
                print(LevelControllerScript.currentRound + "  " + levelController._iDailyProgress);
                if (LevelControllerScript.currentRound == 1 && LevelControllerScript.currentRound > levelController._iDailyProgress)
                {
                    GameControllerScript.Instance.CorrectAnswerIn(1);
                    GameControllerScript.Instance.canInstantiateHints = true;
                    AudioControllerScript.Instance.PlaySmallApplauz();
                }
                else if (LevelControllerScript.currentRound == 2 && LevelControllerScript.currentRound > levelController._iDailyProgress)
                {
                    GameControllerScript.Instance.CorrectAnswerIn(2);
                    GameControllerScript.Instance.canInstantiateHints = true;
                    AudioControllerScript.Instance.PlaySmallApplauz();
                }
                else if (LevelControllerScript.currentRound == 3 && LevelControllerScript.currentRound > levelController._iDailyProgress)
                {
                    GameControllerScript.Instance.CorrectAnswerIn(3);
                    GameControllerScript.Instance.canInstantiateHints = true;
                    AudioControllerScript.Instance.PlaySmallApplauz();
                }
                else if (LevelControllerScript.currentRound == 4 && LevelControllerScript.currentRound > levelController._iDailyProgress)
                {
                    GameControllerScript.Instance.CorrectAnswerIn(4);
                    GameControllerScript.Instance.canInstantiateHints = true;
                    AudioControllerScript.Instance.PlaySmallApplauz();
                }
                else if (LevelControllerScript.currentRound == 5 && LevelControllerScript.currentRound > levelController._iDailyProgress)
                {
                    GameControllerScript.Instance.CompletedIn(5);
                    GameControllerScript.Instance.canInstantiateHints = true;
                    AudioControllerScript.Instance.PlaySmallApplauz();
                }
                else
                {
                    GameControllerScript.Instance.CorrectAnswerIn();
                    AudioControllerScript.Instance.PlaySmallApplauz();
                }
            }
            else
            {
                // Other levels: round 1 passes 40 only in the tutorial with hint1 active, and
                // rounds 2 and 4 pass 3 or 6 only while hint2 or hint3 is active. Round 5 plays
                // the big applause, calls RestartMenuDisabler.TurnOff and passes 2 to CompletedIn
                // when the star is active. Anything else gets the plain CorrectAnswerIn().
                if (GameControllerScript.Instance.tutorial && LevelControllerScript.currentRound == 1 && GameControllerScript.Instance.hint1.gameObject.activeSelf)
                {
                    GameControllerScript.Instance.canInstantiateHints = true;
                    GameControllerScript.Instance.CorrectAnswerIn(40);
                    AudioControllerScript.Instance.PlaySmallApplauz();
                }
                else if (LevelControllerScript.currentRound == 2 && GameControllerScript.Instance.hint2.gameObject.activeSelf)
                {
                    GameControllerScript.Instance.CorrectAnswerIn(3);
                    GameControllerScript.Instance.canInstantiateHints = true;
                    AudioControllerScript.Instance.PlaySmallApplauz();
                }
                else if (LevelControllerScript.currentRound == 4 && GameControllerScript.Instance.hint3.gameObject.activeSelf)
                {
                    GameControllerScript.Instance.CorrectAnswerIn(6);
                    GameControllerScript.Instance.canInstantiateHints = true;
                    AudioControllerScript.Instance.PlaySmallApplauz();
                }
                else if (LevelControllerScript.currentRound == 5)
                {
					AudioControllerScript.Instance.PlayBigApplauz();
                    RestartMenuDisabler.TurnOff();
                    if (GameControllerScript.Instance.star.gameObject.activeSelf)
                    {
                        GameControllerScript.Instance.CompletedIn(2);
                    }
                    else
                    {
                        GameControllerScript.Instance.CompletedIn();
                    }
                }
                else
                {
                    GameControllerScript.Instance.CorrectAnswerIn();
                    AudioControllerScript.Instance.PlaySmallApplauz();
                }

                // After a win in tutorial stage 3, stages 1 and 2 are cleared and the hand moves
                // on to the next button.
                if (GameControllerScript.Instance.tutorialStage3)
                {
                    GameControllerScript.Instance.tutorialStage1 = false;
                    GameControllerScript.Instance.tutorialStage2 = false;
                    MoveToNextButton();
                }
            }
        }
        else
        {
            // Not solved. The answer counts as wrong only when each row holds as many characters
            // as its name once apostrophes are removed on both sides; a row still short of its
            // name gives no feedback.
            IS_SOLVED = false;
            string firstNameLetters = LevelControllerScript.firstName.Replace("'", string.Empty);
            string secondNameLetters = LevelControllerScript.secondName.Replace("'", string.Empty);
            string firstRowLetters = firstRowString.Replace("'", string.Empty);
            string secondRowLetters = secondRowString.Replace("'", string.Empty);

            // For example, with names "ANNA" and "BOB", rows "ANAN" and "BOB" have lengths 4 and 3
            // on both sides, so the wrong answer is shown. Rows "ANN" and "BOB" are only
            // incomplete.
            if (firstRowLetters.Length == firstNameLetters.Length && secondRowLetters.Length == secondNameLetters.Length)
            {
                // WrongAnswerIn is called only when the display is not already up, but the
                // wrong-answer sound plays on every full but wrong check.
                if (!GameControllerScript.Instance.wrongAnswerIn)
                {
                    GameControllerScript.Instance.WrongAnswerIn();
                }
                AudioControllerScript.Instance.PlayWrongAnswer();
                // In tutorial stage 2, a full wrong answer opens the stage 2 tutorial screen and
                // points the hand at the last first-row slot. A removal tap in RemoveLastStone
                // then ends stage 2.
                if (GameControllerScript.Instance.tutorialStage2)
                {
                    GameControllerScript.Instance.TutorialScreenIn(LanguageControllerScript.Instance.GetTutorialStage2(), LanguageControllerScript.Instance.GetTutorialStage2Inside());
                    GameControllerScript.Instance.MoveNextPosition(firstRow[LevelControllerScript.firstName.Length - 1].transform.position);
                }
            }
        }
    }
    /// <summary>
    /// Resets the board. Pooled hint copies are deactivated and forgotten, every tile goes back to
    /// its starting spot, all slots become empty (-1) including locked ones, and nextPosition
    /// returns to the first active slot.
    /// </summary>
    public void MoveAllToStarter()
    {
        foreach (GameObject go in instentiatedObjects)
        {
            go.SetActive(false);
        }
        instentiatedObjects.Clear();
        for (int i = 0; i < letters.Length; i++)
        {
            letters[i].MoveToStarter();
        }
        for (int i = 0; i < firstWord.Count; i++)
        {
            firstWord[i] = -1;
        }
        for (int j = 0; j < secondWord.Count; j++)
        {
            secondWord[j] = -1;
        }
        for (int i = 0; i < FIRST.Length; i++)
        {
            FIRST[i] = false;
        }

        for (int i = 0; i < SECOND.Length; i++)
        {
            SECOND[i] = false;
        }
        FindNextPosition();
    }

    //hint 3 stuff

    public void SolveAll()
    {
        // The third hint, costing 10, refused in tutorial stages 5 to 8. After payment it frees
        // wrong tiles in both rows, like RemoveWrongLetter but without locking the correct ones,
        // and starts AddNextLetter to fill every remaining slot.
        if (GameControllerScript.Instance.tutorialStage8 || GameControllerScript.Instance.tutorialStage7 || GameControllerScript.Instance.tutorialStage6 || GameControllerScript.Instance.tutorialStage5)
        {
            return;
        }

        // Stage 9 ends and the hand is parked before the hint count is checked, so the tutorial
        // moves on even when the player cannot pay.
        if(GameControllerScript.Instance.tutorialStage9)
        {
            GameControllerScript.Instance.tutorialStage9 = false;
            GameControllerScript.Instance.ToDefaultPosition();
        }
        if (GameControllerScript.Instance.hintCount < 10)
        {
            return;
        }

        if (GameControllerScript.Instance.timer == 0)
        {
            return;
        }
        if (GameControllerScript.Instance.wrongAnswerIn)
        {
            GameControllerScript.Instance.WrongAnswerOut();
        }

        // HINT_SOLVE_ALL_RUNNING and CAN_INTERACT keep these values until AddNextLetter resets
        // them after its final wait.
        LevelControllerScript.HINT_SOLVE_ALL_RUNNING = true;

        GameControllerScript.Instance.hintCount -= 10;
        GameControllerScript.Instance.SetHint();
        GameControllerScript.Instance.SaveHints();
        // GetComponent looks only on this GameObject; without a LevelControllerScript there, this
        // call throws a null reference.
        GetComponent<LevelControllerScript>().HintOff();
        AudioControllerScript.Instance.PlayUseHint3Sound();
        LevelControllerScript.CAN_INTERACT = false;
        for (int i = 0; i < firstWord.Count; i++)
        {
            // Correct tiles stay in place and keep their index in firstWord; only wrong ones are
            // freed, because AddNextLetter fills free slots only.
            if (firstWord[i] > -1)
            {
                if (LevelControllerScript.firstName.Contains("'"))
                {
                    if (LevelControllerScript.firstName[i] == '\'')
                    {
                        if (letters[firstWord[i]].GetComponentInChildren<tk2dTextMesh>().text != LevelControllerScript.firstName[i].ToString() + LevelControllerScript.firstName[i + 1].ToString())
                        {
                            letters[firstWord[i]].MoveToStarter();
                            FIRST[i] = false;
                            FindNextPosition();
                            firstWord[i] = -1;
                        }
                    }
                    else
                    {
                        string withoutApostrof = LevelControllerScript.firstName.Replace("'", string.Empty);
                        if (letters[firstWord[i]].GetComponentInChildren<tk2dTextMesh>().text != withoutApostrof[i].ToString())
                        {
                            letters[firstWord[i]].MoveToStarter();
                            FIRST[i] = false;
                            FindNextPosition();
                            firstWord[i] = -1;
                        }
                    }
                }
                else
                {
                    if (letters[firstWord[i]].GetComponentInChildren<tk2dTextMesh>().text != LevelControllerScript.firstName[i].ToString())
                    {
                        letters[firstWord[i]].MoveToStarter();
                        FIRST[i] = false;
                        FindNextPosition();
                        firstWord[i] = -1;
                    }
                }
            }
        }
        for (int i = 0; i < secondWord.Count; i++)
        {
            if (secondWord[i] > -1)
            {
                if (LevelControllerScript.secondName.Contains("'"))
                {
                    if (LevelControllerScript.secondName[i] == '\'')
                    {
                        if (letters[secondWord[i]].GetComponentInChildren<tk2dTextMesh>().text != LevelControllerScript.secondName[i].ToString() + LevelControllerScript.secondName[i + 1].ToString())
                        {
                            letters[secondWord[i]].MoveToStarter();
                            SECOND[i] = false;
                            FindNextPosition();
                            secondWord[i] = -1;
                        }
                    }
                    else
                    {
                        string withoutApostrof = LevelControllerScript.secondName.Replace("'", string.Empty);
                        if (letters[secondWord[i]].GetComponentInChildren<tk2dTextMesh>().text != withoutApostrof[i].ToString())
                        {
                            letters[secondWord[i]].MoveToStarter();
                            SECOND[i] = false;
                            FindNextPosition();
                            secondWord[i] = -1;
                        }
                    }
                }
                else
                {
                    if (letters[secondWord[i]].GetComponentInChildren<tk2dTextMesh>().text != LevelControllerScript.secondName[i].ToString())
                    {
                        letters[secondWord[i]].MoveToStarter();
                        SECOND[i] = false;
                        FindNextPosition();
                        secondWord[i] = -1;
                    }
                }
            }
        }
        // nextPosition has to name the first free slot before the coroutine starts, since the
        // coroutine places tiles only at nextPosition.
        FindNextPosition();
        StartCoroutine(AddNextLetter());

    }

    /// <summary>
    /// Places correct tiles one at a time at nextPosition, 0.2 seconds apart, then ends the round
    /// as solved. Each placement calls FindNextPosition, and the outer loop's i catches up with the
    /// new nextPosition, so slots that are already filled are passed over.
    /// </summary>
    IEnumerator AddNextLetter()
    {
        SOLVE_ALL_STARTED = true;
        LevelControllerScript.CAN_INTERACT = false;
        _isRunningSolving = true;
        yield return new WaitForSeconds(0.2f);
        string firstNameRaw = LevelControllerScript.firstName.Replace("'", string.Empty);
        string secondNameRaw = LevelControllerScript.secondName.Replace("'", string.Empty);
        //SOLVE FIRST ROW
        for (int i = 0; i < firstNameRaw.Length; i++)
        {
            // For example, with the name "ANNA", slot 1 already correct and nextPosition 0, i 0
            // places an "A" and FindNextPosition moves nextPosition to 2. i 1 is passed over, and
            // i 2 and 3 fill the rest.
            if (i == nextPosition)
            {
                //find right letter
                for (int j = 0; j < letters.Length; j++)
                {
                    // A tile counts as available only if its local x and y lie within 1 unit of
                    // its starterPosition's local position, since the Vector2 conversion drops z.
                    // The expected text follows the same apostrophe mapping as AddOneLetter.
                    if (LevelControllerScript.firstName.Contains("'"))
                    {
                        if (LevelControllerScript.firstName[i] == '\'')
                        {
                            //check if letter is in starter position
                            if (Vector2.Distance(letters[j].transform.localPosition, letters[j].starterPosition.localPosition) < 1f)
                            {
                                //if name is correcct place to positon
                                if (letters[j].GetComponentInChildren<tk2dTextMesh>().text == LevelControllerScript.firstName[nextPosition].ToString() + LevelControllerScript.firstName[nextPosition + 1].ToString())
                                {
                                    letters[j].MoveToPosition(firstRow[nextPosition].transform.position);
                                    FIRST[nextPosition] = true;
                                    firstWord[nextPosition] = j;
                                    FindNextPosition();
                                    // The pause comes before the break, so successive tiles land
                                    // 0.2 seconds apart.
                                    yield return new WaitForSeconds(0.2f);
                                    break;
                                }
                            }
                        }
                        else
                        {
                            //check if letter is in starter position
                            if (Vector2.Distance(letters[j].transform.localPosition, letters[j].starterPosition.localPosition) < 1f)
                            {
                                //if name is correcct place to positon
                                if (letters[j].GetComponentInChildren<tk2dTextMesh>().text == firstNameRaw[nextPosition].ToString())
                                {
                                    letters[j].MoveToPosition(firstRow[nextPosition].transform.position);
                                    FIRST[nextPosition] = true;
                                    firstWord[nextPosition] = j;
                                    FindNextPosition();
                                    yield return new WaitForSeconds(0.2f);
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        //check if letter is in starter position
                        if (Vector2.Distance(letters[j].transform.localPosition, letters[j].starterPosition.localPosition) < 1f)
                        {
                            //if name is correcct place to positon
                            if (letters[j].GetComponentInChildren<tk2dTextMesh>().text == LevelControllerScript.firstName[nextPosition].ToString())
                            {
                                letters[j].MoveToPosition(firstRow[nextPosition].transform.position);
                                FIRST[nextPosition] = true;
                                firstWord[nextPosition] = j;
                                FindNextPosition();
                                yield return new WaitForSeconds(0.2f);
                                break;
                            }
                        }
                    }
                }
            }
        }
        //SOLVE SECOND ROW
        for (int i = 0; i < secondNameRaw.Length; i++)
        {
            // The second row compares i with nextPosition minus the apostrophe-free first-name
            // length, but indexes slots with nextPosition minus FIRST.Length. The two agree when
            // the first row has one slot per apostrophe-free character, as the first-row loop
            // bound also assumes.
            if (i == nextPosition - firstNameRaw.Length)
            {
                //find right letter
                for (int j = 0; j < letters.Length; j++)
                {
                    if (LevelControllerScript.secondName.Contains("'"))
                    {
                        if (LevelControllerScript.secondName[i] == '\'')
                        {
                            if (Vector2.Distance(letters[j].transform.localPosition, letters[j].starterPosition.localPosition) < 1f)
                            {
                                if (letters[j].GetComponentInChildren<tk2dTextMesh>().text == LevelControllerScript.secondName[nextPosition - FIRST.Length].ToString() + LevelControllerScript.secondName[nextPosition - FIRST.Length + 1].ToString())
                                {
                                    letters[j].MoveToPosition(secondRow[nextPosition - firstNameRaw.Length].transform.position);
                                    SECOND[nextPosition - FIRST.Length] = true;
                                    secondWord[nextPosition - FIRST.Length] = j;
                                    FindNextPosition();
                                    yield return new WaitForSeconds(0.2f);
                                    break;
                                }
                            }
                        }
                        else
                        {
                            //check if letter is in starter position
                            if (Vector2.Distance(letters[j].transform.localPosition, letters[j].starterPosition.localPosition) < 1f)
                            {
                                //if name is correcct place to positon
                                if (letters[j].GetComponentInChildren<tk2dTextMesh>().text == secondNameRaw[nextPosition - FIRST.Length].ToString())
                                {
                                    letters[j].MoveToPosition(secondRow[nextPosition - FIRST.Length].transform.position);
                                    SECOND[nextPosition - FIRST.Length] = true;
                                    secondWord[nextPosition - FIRST.Length] = j;
                                    FindNextPosition();
                                    yield return new WaitForSeconds(0.2f);
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        //check if letter is in starter position
                        if (Vector2.Distance(letters[j].transform.localPosition, letters[j].starterPosition.localPosition) < 1f)
                        {
                            //if name is correcct place to positon
                            if (letters[j].GetComponentInChildren<tk2dTextMesh>().text == LevelControllerScript.secondName[nextPosition - FIRST.Length].ToString())
                            {
                                letters[j].MoveToPosition(secondRow[nextPosition - FIRST.Length].transform.position);
                                SECOND[nextPosition - FIRST.Length] = true;
                                secondWord[nextPosition - FIRST.Length] = j;
                                FindNextPosition();
                                yield return new WaitForSeconds(0.2f);
                                break;
                            }
                        }
                    }
                }
            }
        }
        // Solved is set directly, without calling IsSolved. The freeze and reward branches mirror
        // IsSolved, except that the tutorial round 1 branch does not test hint1 and there is no
        // stage 3 step.
        IS_SOLVED = true;
        SOLVE_ALL_STARTED = false;
        GameControllerScript.Instance.timerRunning = false;
        AudioControllerScript.Instance.PlayRocksFallDown();
        for (int i = 0; i < letters.Length; i++)
        {
            letters[i].MoveDown();
        }
        // Interaction is re-enabled here and again after the final wait. Taps on tiles stay
        // blocked by _isRunningSolving until then.
        LevelControllerScript.CAN_INTERACT = true;
        if (levelController.isDaily)
        {
            print(LevelControllerScript.currentRound + "  " + levelController._iDailyProgress);
            if (LevelControllerScript.currentRound == 1 && LevelControllerScript.currentRound > levelController._iDailyProgress)
            {
                GameControllerScript.Instance.CorrectAnswerIn(1);
                GameControllerScript.Instance.canInstantiateHints = true;
                AudioControllerScript.Instance.PlaySmallApplauz();
            }
            else if (LevelControllerScript.currentRound == 2 && LevelControllerScript.currentRound > levelController._iDailyProgress)
            {
                GameControllerScript.Instance.CorrectAnswerIn(2);
                GameControllerScript.Instance.canInstantiateHints = true;
                AudioControllerScript.Instance.PlaySmallApplauz();
            }
            else if (LevelControllerScript.currentRound == 3 && LevelControllerScript.currentRound > levelController._iDailyProgress)
            {
                GameControllerScript.Instance.CorrectAnswerIn(3);
                GameControllerScript.Instance.canInstantiateHints = true;
                AudioControllerScript.Instance.PlaySmallApplauz();
            }
            else if (LevelControllerScript.currentRound == 4 && LevelControllerScript.currentRound > levelController._iDailyProgress)
            {
                GameControllerScript.Instance.CorrectAnswerIn(4);
                GameControllerScript.Instance.canInstantiateHints = true;
                AudioControllerScript.Instance.PlaySmallApplauz();
            }
            else if (LevelControllerScript.currentRound == 5 && LevelControllerScript.currentRound > levelController._iDailyProgress)
            {
                GameControllerScript.Instance.CompletedIn(5);
                GameControllerScript.Instance.canInstantiateHints = true;
                AudioControllerScript.Instance.PlaySmallApplauz();
            }
            else
            {
                GameControllerScript.Instance.CorrectAnswerIn();
                AudioControllerScript.Instance.PlaySmallApplauz();
            }
        }
        else if (GameControllerScript.Instance.tutorial && LevelControllerScript.currentRound == 1)
        {
            GameControllerScript.Instance.canInstantiateHints = true;
            GameControllerScript.Instance.CorrectAnswerIn(40);
            AudioControllerScript.Instance.PlaySmallApplauz();
        }
        else if (LevelControllerScript.currentRound == 2 && GameControllerScript.Instance.hint2.gameObject.activeSelf)
        {
            GameControllerScript.Instance.CorrectAnswerIn(3);
            GameControllerScript.Instance.canInstantiateHints = true;
            AudioControllerScript.Instance.PlaySmallApplauz();
        }
        else if (LevelControllerScript.currentRound == 4 && GameControllerScript.Instance.hint3.gameObject.activeSelf)
        {
            GameControllerScript.Instance.CorrectAnswerIn(6);
            GameControllerScript.Instance.canInstantiateHints = true;
            AudioControllerScript.Instance.PlaySmallApplauz();
        }
        else if (LevelControllerScript.currentRound == 5)
        {
			AudioControllerScript.Instance.PlayBigApplauz();

            RestartMenuDisabler.TurnOff();
            if (GameControllerScript.Instance.star.gameObject.activeSelf)
            {
                GameControllerScript.Instance.CompletedIn(2);
            }
            else
            {
                GameControllerScript.Instance.CompletedIn();
            }
        }
        else
        {
            GameControllerScript.Instance.CorrectAnswerIn();
            AudioControllerScript.Instance.PlaySmallApplauz();
        }

        // Taps stay blocked for 0.4 seconds more before _isRunningSolving and
        // HINT_SOLVE_ALL_RUNNING are cleared.
        yield return new WaitForSeconds(0.4f);
        _isRunningSolving = false;
        LevelControllerScript.HINT_SOLVE_ALL_RUNNING = false;
        LevelControllerScript.CAN_INTERACT = true;
    }

    //find next free position
    public void FindNextPosition()
    {
        // Picks the first slot that is neither filled nor inactive, searching the first row before
        // the second, so inactive slots are never chosen. For example, with 4 and 3 slots, a full
        // first row and second-row slot 0 filled, nextPosition becomes 1 + 4 = 5, and with every
        // slot filled it becomes 7.
        for (int i = 0; i < FIRST.Length; i++)
        {
            if (!FIRST[i])
            {
                if (levelController.lettersPlacesFirstRow[i].activeSelf)
                {
                    nextPosition = i;
                    return;
                }
            }
        }
        nextPosition = FIRST.Length;

        for (int i = 0; i < SECOND.Length; i++)
        {
            if (!SECOND[i])
            {
                if (levelController.lettersPlacesSecondRow[i].activeSelf)
                {
                    nextPosition = i + FIRST.Length;

                    return;
                }
            }

        }
        nextPosition = FIRST.Length + SECOND.Length;
    }

    /// <summary>
    /// Moves the tutorial hand after a first-row placement in round one. Callers leave nextPosition
    /// on the slot just filled, so the character examined is firstName[nextPosition + 1], the one
    /// for the following slot.
    /// </summary>
    public void MoveHandToNextPos()
    {
        // Before the last two slots, the hand goes to a tile at its starting spot whose first
        // character is that next character. If no such tile exists, the hand goes to Vector3.zero.
        if (GameControllerScript.Instance.tutorialStage1 && nextPosition < LevelControllerScript.firstName.Length - 2)
        {
            Vector3 positionOfNextLetter = Vector3.zero;
            for (int i = 0; i < letters.Length; i++)
            {
                if (LevelControllerScript.firstName[nextPosition + 1] == letters[i].GetComponentInChildren<tk2dTextMesh>().text[0] && letters[i].GetComponent<ButtonControllerScript>().IsInStarter())
                {
                    positionOfNextLetter = letters[i].transform.position;
                    break;
                }
            }
            GameControllerScript.Instance.MoveNextPosition(positionOfNextLetter);
        }
        else if (GameControllerScript.Instance.tutorialStage1 && nextPosition == LevelControllerScript.firstName.Length - 2)
        {
            // When the slot just filled is second to last, the hand instead goes to the first
            // starting tile whose first character differs from the last name character.
            // idOfHandPosition keeps its index for the SetGameObject guards that accept only that
            // tile.
            Vector3 position = Vector3.zero;
            for (int i = 0; i < letters.Length; i++)
            {
                if (LevelControllerScript.firstName[nextPosition + 1] != letters[i].GetComponentInChildren<tk2dTextMesh>().text[0] && letters[i].GetComponent<ButtonControllerScript>().IsInStarter())
                {
                    position = letters[i].transform.position;
                    idOfHandPosition = i;
                    break;
                }
            }
            GameControllerScript.Instance.MoveNextPosition(position);
        }
        else if (GameControllerScript.Instance.tutorialStage1 && !GameControllerScript.Instance.tutorialStage2 && nextPosition == LevelControllerScript.firstName.Length - 1)
        {
            // Filling the last first-row slot outside stage 2 ends stage 1, parks the hand and
            // shows the stage 5 tutorial text.
            GameControllerScript.Instance.tutorialStage1 = false;
            GameControllerScript.Instance.ToDefaultPosition();
            GameControllerScript.Instance.TutorialScreenIn(LanguageControllerScript.Instance.GetTutorialStage5(), string.Empty);
        }
    }

    /// <summary>
    /// Does nothing outside the tutorial.
    /// </summary>
    public void MoveToNextButton()
    {
        if (GameControllerScript.Instance.tutorial)
        {
            GameControllerScript.Instance.MoveToNextButtonPosition();
        }
    }

    /// <summary>
    /// Advances the hand in the tutorial's second round, four times in all. At counts 2 and 4 it
    /// points at a starting tile whose first character is firstName[nextPosition + 1]. At counts 1
    /// and 3 it points at a starting tile matching neither that character nor any of firstName[0]
    /// to firstName[4]. At 5 it ends stage 6 and moves the hand to the hint position.
    /// </summary>
    public void RoundTwoProgress()
    {
        if (TUTORIAL_SECOND_ROUND_PROGRESS < 5)
        {
            if (TUTORIAL_SECOND_ROUND_PROGRESS % 2 == 0)
            {
                print("1 cast");
                Vector3 positionOfNextLetter = Vector3.zero;
                print(positionOfNextLetter);
                for (int i = 0; i < letters.Length; i++)
                {
                    if (LevelControllerScript.firstName[nextPosition + 1] == letters[i].GetComponentInChildren<tk2dTextMesh>().text[0] && letters[i].GetComponent<ButtonControllerScript>().IsInStarter())
                    {
                        positionOfNextLetter = letters[i].transform.position;
                        idOfHandPosition = i;
                        break;
                    }
                }
                print(positionOfNextLetter);
                GameControllerScript.Instance.MoveNextPosition(positionOfNextLetter);
                TUTORIAL_SECOND_ROUND_PROGRESS++;
            }
            else
            {
                print("2 cast");
                Vector3 positionOfNextLetter = Vector3.zero;
                print(positionOfNextLetter);
                for (int i = 0; i < letters.Length; i++)
                {

                    // This reads firstName indexes 0 to 4 as well as nextPosition + 1, so the name
                    // needs at least five characters here or the indexer throws.
                    if (LevelControllerScript.firstName[nextPosition + 1] != letters[i].GetComponentInChildren<tk2dTextMesh>().text[0] && letters[i].GetComponentInChildren<tk2dTextMesh>().text[0] != LevelControllerScript.firstName[2] && letters[i].GetComponentInChildren<tk2dTextMesh>().text[0] != LevelControllerScript.firstName[2] && letters[i].GetComponentInChildren<tk2dTextMesh>().text[0] != LevelControllerScript.firstName[1] && letters[i].GetComponentInChildren<tk2dTextMesh>().text[0] != LevelControllerScript.firstName[3] && letters[i].GetComponentInChildren<tk2dTextMesh>().text[0] != LevelControllerScript.firstName[0] && letters[i].GetComponentInChildren<tk2dTextMesh>().text[0] != LevelControllerScript.firstName[4] && letters[i].GetComponent<ButtonControllerScript>().IsInStarter())
                    {
                        positionOfNextLetter = letters[i].transform.position;
                        idOfHandPosition = i;
                        break;
                    }
                }
                print(positionOfNextLetter);
                GameControllerScript.Instance.MoveNextPosition(positionOfNextLetter);
                TUTORIAL_SECOND_ROUND_PROGRESS++;
            }
        }
        else
        {
            GameControllerScript.Instance.tutorialStage6 = false;
            GameControllerScript.Instance.MoveToHintPos();
        }
    }

    /// <summary>
    /// Drops every tile once per time-out. _ready arms while the timer is above zero; when the
    /// timer reads zero, frame time is summed until it passes 1 second (just over 60 frames at 60
    /// per second), then the sound plays and _ready clears. counter is reset only after a drop, so
    /// time from an earlier zero reading carries over.
    /// </summary>
    private void Update()
    {
        if(GameControllerScript.Instance.timer == 0 && _ready)
        {
            counter += Time.deltaTime;
            if (counter > 1f)
            {
                AudioControllerScript.Instance.PlayRocksFallDown();
                for (int i = 0; i < letters.Length; i++)
                {
                    letters[i].MoveDown();
                }
                counter = 0f;
                _ready = false;
            }
        }else if(GameControllerScript.Instance.timer > 0)
        {
            _ready = true;
        }
    }
}
