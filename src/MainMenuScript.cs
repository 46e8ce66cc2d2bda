/*
 * Runs a five-screen sliding main menu, where the index in currScreen runs from -2 to 2 and the
 * anchor holding the screens sits at x = -screenWidth * currScreen. Start begins the intro
 * sequence and hides the first screen and the particle object until that sequence shows them. The
 * navigation methods set currScreen, start MoveScreen toward the new x and then call
 * RefreshButtons. RefreshButtons restyles each bottom button against currScreen, and Update calls
 * it every frame while mainMenu is active. Each animation is a coroutine that lerps from a start
 * value captured once, advancing t by speed * fixedDeltaTime on each fixed step.
 */
using UnityEngine;
using System.Collections;

public class MainMenuScript : MonoBehaviour
{
    public GameObject middleCentre_Anchor;

    public GameObject buttons;
    public GameObject introScreen;
    public GameObject firstScreen;
    public GameObject particle;
    public GameObject up, down, mainMenu;

    public GameObject[] bottomButtonsGraphics;

    /// <summary>
    /// Distance between neighbouring screens; screen 2, for example, puts the anchor at x = -19.4.
    /// </summary>
    private float screenWidth = 9.7f;
    private float speed = 10f;
    /// <summary>
    /// Screen index in -2..2; static, so it is shared by every instance. Awake sets it back to the
    /// middle with the anchor.
    /// </summary>
    public static int currScreen = 0;

    void Awake()
    {
        middleCentre_Anchor.transform.position = new Vector2(0, 0);
        currScreen = 0;
    }

    void Start()
    {
        StartCoroutine(IntroScreenControl());

        // StartCoroutine runs the intro only up to its first wait, so these objects are hidden
        // before the intro turns them back on.
        firstScreen.gameObject.SetActive(false);
        particle.SetActive(false);

        RefreshButtons();
    }

    void Update()
    {
        if (mainMenu.activeSelf)
        {
            RefreshButtons();
        }
    }

    /// <summary>
    /// Starts the matching position slide, swaps the child sprites and then eases the button to a
    /// uniform scale with z fixed at 1.
    /// </summary>
    IEnumerator ChangeBottomButton(int index,float scale, bool activity)
    {
        StartCoroutine(BottomButtonMoving(index));

        // Child 0 shows only when the button is inactive; children 1 and 2 show only when it is
        // active.
        bottomButtonsGraphics[index].transform.GetChild(1).gameObject.SetActive(activity);
        bottomButtonsGraphics[index].transform.GetChild(0).gameObject.SetActive(!activity);
        bottomButtonsGraphics[index].transform.GetChild(2).gameObject.SetActive(activity);

        float speed = 8f;
        // At a fixedDeltaTime of 0.02 the step is 0.16, so t reaches 1.12 on the seventh step and
        // Lerp clamps to the target.
        float step = speed * Time.fixedDeltaTime;

        Vector3 currentPosition = bottomButtonsGraphics[index].transform.localScale;

        float t = 0f;
        // Ends when x equals the target exactly or t passes 1, where Lerp clamps and gives the
        // exact value, so a newer run with another target is not fought forever.
        while (bottomButtonsGraphics[index].transform.localScale.x != scale && t < 1f)
        {
            t += step;
            bottomButtonsGraphics[index].transform.localScale = Vector3.Lerp(currentPosition, new Vector3(scale, scale, 1f), t);
            yield return new WaitForFixedUpdate();
        }
    }

    IEnumerator BottomButtonMoving(int index)
    {
        float speed = 5f;
        float step = speed * Time.fixedDeltaTime;

        Vector3 currentPosition = bottomButtonsGraphics[index].transform.localPosition;

        Vector3 targetPosition;

        // Button index i stands for screen i - 2. The selected button rises by 0.15, buttons for
        // screens left of the current one shift by -0.15 in x and those to the right by +0.15. For
        // example, with currScreen at 0, button 1 (screen -1) moves left.
        if (currScreen == index - 2)
        {
            targetPosition = new Vector3(0, 0.15f, bottomButtonsGraphics[index].transform.localPosition.z);
        }
        else if (currScreen > index - 2)
        {
            targetPosition = new Vector3(-0.15f, 0, bottomButtonsGraphics[index].transform.localPosition.z);
        }
        else targetPosition = new Vector3(0.15f, 0, bottomButtonsGraphics[index].transform.localPosition.z);

        float t = 0f;
        while (bottomButtonsGraphics[index].transform.localPosition != targetPosition && t < 1f)
        {
            t += step;
            bottomButtonsGraphics[index].transform.localPosition = Vector3.Lerp(currentPosition, targetPosition, t);
            yield return new WaitForFixedUpdate();
        }
    }

    /// <summary>
    /// Each call starts two new coroutines per button. With five entries, i - 2 covers every screen
    /// from -2 to 2, and unselected buttons get alpha 155.
    /// </summary>
    void RefreshButtons()
    {
        for (int i = 0; i < bottomButtonsGraphics.Length; i++)
        {
            if (i - 2 == currScreen)
            {
                StartCoroutine(ChangeBottomButton(i, 1.3f, true));
                bottomButtonsGraphics[i].GetComponent<tk2dSprite>().color = new Color32(255, 255, 255, 255);

            }
            else
            {
                StartCoroutine(ChangeBottomButton(i, 1f, false));
                bottomButtonsGraphics[i].GetComponent<tk2dSprite>().color = new Color32(255, 255, 255, 155);
            }
        }
    }

    void PreviousScreen()
    {
        if (currScreen > -2)
        {
            // The target is worked out before the decrement: from currScreen 1 it gives -9.7 + 9.7
            // = 0, the x of screen 0. RefreshButtons runs after the decrement so the buttons see
            // the new index.
            Vector3 targetPosition = new Vector3(-screenWidth * currScreen + screenWidth, middleCentre_Anchor.transform.position.y, middleCentre_Anchor.transform.position.z);
            StartCoroutine(MoveScreen(targetPosition));
            currScreen--;
            RefreshButtons();
        }
    }

    void NextScreen()
    {
        if (currScreen < 2)
        {
            // From currScreen 0 this gives -9.7, the x of screen 1. The increment comes
            // afterwards, so RefreshButtons sees the new screen.
            Vector3 targetPosition = new Vector3(-screenWidth * currScreen - screenWidth, middleCentre_Anchor.transform.position.y, middleCentre_Anchor.transform.position.z);
            StartCoroutine(MoveScreen(targetPosition));
            currScreen++;
            RefreshButtons();
        }
    }

    void ToFirst()
    {
        // The direct-jump methods set currScreen first and then take the target from it. The guard
        // skips both the slide and the restyle when that screen is already shown.
        if (currScreen != -2)
        {
            currScreen = -2;
            Vector3 targetPosition = new Vector3(-screenWidth * currScreen, middleCentre_Anchor.transform.position.y, middleCentre_Anchor.transform.position.z);
            StartCoroutine(MoveScreen(targetPosition));
            RefreshButtons();
        }
    }

    void ToSecond()
    {
        if (currScreen != -1)
        {
            currScreen = -1;
            Vector3 targetPosition = new Vector3(-screenWidth * currScreen, middleCentre_Anchor.transform.position.y, middleCentre_Anchor.transform.position.z);
            StartCoroutine(MoveScreen(targetPosition));
            RefreshButtons();
        }
    }

    void ToThird()
    {
        if (currScreen != 0)
        {
            currScreen = 0;
            Vector3 targetPosition = new Vector3(-screenWidth * currScreen, middleCentre_Anchor.transform.position.y, middleCentre_Anchor.transform.position.z);
            StartCoroutine(MoveScreen(targetPosition));
            RefreshButtons();
        }
    }

    void ToFourth()
    {
        if (currScreen != 1)
        {
            currScreen = 1;
            Vector3 targetPosition = new Vector3(-screenWidth * currScreen, middleCentre_Anchor.transform.position.y, middleCentre_Anchor.transform.position.z);
            StartCoroutine(MoveScreen(targetPosition));
            RefreshButtons();
        }
    }

    void ToFifth()
    {
        if (currScreen != 2)
        {
            currScreen = 2;
            // The Vector2 is widened with z = 0, so this jump sets the anchor's z to 0 rather than
            // keeping it.
            Vector3 targetPosition = new Vector2(-screenWidth * currScreen, middleCentre_Anchor.transform.position.y);
            StartCoroutine(MoveScreen(targetPosition));
            RefreshButtons();
        }
    }

    IEnumerator MoveScreen(Vector3 targetPosition)
    {
        float speed = 2.5f;
        // A step of 0.05 at a fixedDeltaTime of 0.02 makes a slide last twenty fixed steps.
        float step = speed * Time.fixedDeltaTime;

        Vector3 currentPosition = middleCentre_Anchor.transform.position;

        float t = 0f;
        // A new slide started during a running one means two coroutines set the same position
        // until t passes 1 in each, so the later one ends last, on its own target.
        while (middleCentre_Anchor.transform.position != targetPosition && t < 1f)
        {
            t += step;
            middleCentre_Anchor.transform.position = Vector3.Lerp(currentPosition, targetPosition, t);
            yield return new WaitForFixedUpdate();
        }
    }

    IEnumerator ButtonsMoving(Vector3 targetPosition)
    {
        float speed = 2.5f;
        float step = speed * Time.fixedDeltaTime;

        Vector3 currentPosition = buttons.transform.position;

        float t = 0f;
        // Only x and y count in this distance test. Lerp clamps t at 1, so the loop still ends
        // once the position lands within 0.1 of the target.
        while (Vector2.Distance(buttons.transform.position, targetPosition) > 0.1f)
        {
            t += step;
            buttons.transform.position = Vector3.Lerp(currentPosition, targetPosition, t);
            yield return new WaitForFixedUpdate();
        }
    }

    void IntroScreenIn()
    {
        // This moves the anchor to screen -1's x and sets z to 0, but leaves currScreen unchanged,
        // so the buttons keep showing the old screen.
        Vector2 targetPosition = new Vector2(screenWidth, middleCentre_Anchor.transform.position.y);
        StartCoroutine(MoveScreen(targetPosition));
    }

    /// <summary>
    /// The order is: wait 0.3 s, trigger every intro child, wait 0.5 s, fade the intro and its
    /// children out, trigger the first screen and the up and down objects, show the first screen
    /// 0.1 s later and the particle 1.5 s after that.
    /// </summary>
    IEnumerator IntroScreenControl()
    {
       
        yield return new WaitForSeconds(0.3f);
        foreach (Transform trans in introScreen.transform)
        {
            // Every child of introScreen needs an Animator here and a tk2dSprite in the fade loop,
            // since neither lookup is checked.
            trans.GetComponent<Animator>().SetTrigger("StartMoving");

        }

        yield return new WaitForSeconds(0.5f);


        float speed = 3f;
        float step = speed * Time.fixedDeltaTime;
        Color32 current = new Color32(255, 255, 255, 255);

        float t = 0f;
        // Color32.Lerp clamps t, so alpha reaches exactly 0 and ends the loop. At a step of 0.06
        // that takes seventeen fixed steps.
        while (introScreen.GetComponent<tk2dSprite>().color.a > 0f)
        {
            t += step;
            introScreen.GetComponent<tk2dSprite>().color = Color32.Lerp(current, new Color32(255, 255, 255, 0), t);

            foreach (Transform trans in introScreen.transform)
            {
                trans.GetComponent<tk2dSprite>().color = Color32.Lerp(current, new Color32(255, 255, 255, 0), t);
            }
            yield return new WaitForFixedUpdate();
        }

        firstScreen.GetComponent<Animator>().SetTrigger("StartMoving");
        up.GetComponent<Animator>().SetTrigger("StartMoving");
        down.GetComponent<Animator>().SetTrigger("StartMoving");

        yield return new WaitForSeconds(0.1f);
        firstScreen.gameObject.SetActive(true);

        yield return new WaitForSeconds(1.5f);

        particle.SetActive(true);
    }
}
