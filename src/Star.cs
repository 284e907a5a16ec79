/*
 * Slides a star in from 3 units left of its placed x position. If Manager reports the game is not
 * rated, the star then keeps pulsing between 0.9 and full scale. Update and the ChangeDir
 * coroutine pass the pulse back and forth through the increase and decrease flags.
 */
using UnityEngine;
using System.Collections;

public class Star : MonoBehaviour
{
    private bool moveUp;
    private float firstX;
    public float MoveSpeed = 5;
    private bool increase, decrease;
    private int scaleCount;
    // Use this for initialization
    void OnEnable()
    {
        firstX = transform.position.x;
        // firstX is read before the shift, so the star slides back to its placed position;
        // OnDisable restores that position for the next enable.
        transform.position -= Vector3.right * 3;
        moveUp = true;
        increase = false;
        decrease = false;
        scaleCount = 0;
    }

    void OnDisable()
    {
        // Restores the resting x and full size so the next enable starts from the same state.
        transform.position = new Vector3(firstX, transform.position.y, transform.position.z);
        transform.localScale = Vector3.one;
    }

    // Update is called once per frame
    void Update()
    {
        if (moveUp)
        {
            transform.position += Vector3.right * Time.deltaTime * MoveSpeed;
            if (transform.position.x >= firstX)
            {
                transform.position = new Vector3(firstX, transform.position.y, transform.position.z);
                moveUp = false;
                // The pulse starts once, on arrival; in a rated game the star stays at full size.
                if (!Manager.Instance.IsRated())
                {
                    decrease = true;
                }
            }
        }

        if (increase)
        {
            transform.localScale = Vector3.one;
            increase = false;
            // Every size change is counted. The sequence is shrink, grow, shrink, grow with 0.1
            // second gaps, and on the fourth change ChangeDir resets the count and waits 2
            // seconds.
            scaleCount++;
            StartCoroutine(ChangeDir("dec"));
        }

        if (decrease)
        {
            transform.localScale = Vector3.one * 0.9f;
            decrease = false;
            scaleCount++;
            StartCoroutine(ChangeDir("inc"));
        }
    }

    /// <summary>
    /// dir chooses which flag the next Update acts on, and the wait length depends on scaleCount as
    /// it stands when the coroutine starts.
    /// </summary>
    IEnumerator ChangeDir(string dir)
    {
        if (scaleCount < 4)
        {
            yield return new WaitForSeconds(0.1f);
        }
        else
        {
            scaleCount = 0;
            yield return new WaitForSeconds(2f);
        }
        
        if (dir == "inc")
        {
            increase = true;
            decrease = false;
        }
        else
        {
            increase = false;
            decrease = true;
        }
    }
}
