/*
 * Shows a popup by growing its scale from zero to one after it is enabled, and hides it by
 * shrinking it back to zero after Close. At zero it deactivates the object, so the next
 * SetActive(true) replays the grow through OnEnable. The Shadow renderer is visible while the
 * popup is open.
 */
using UnityEngine;

public class RatePopUp : MonoBehaviour {
    public Transform Shadow;

    private bool fadeIn;
    private bool fadeOut;

    private void OnEnable() {
        this.transform.localScale = Vector3.zero;
        this.fadeIn = true;
        this.fadeOut = false;

        Shadow.GetComponent<Renderer>().enabled = true;
    }

    private void FixedUpdate() {
        if (this.fadeIn) {
            // Adds 7 units per second. At a 0.02 fixed step each tick adds 0.14, so the 8th tick
            // overshoots to 1.12 and is clamped to 1.
            this.transform.localScale += Vector3.one * Time.deltaTime * 7;

            if (this.transform.localScale.x >= 1.0f) {
                this.transform.localScale = Vector3.one;
                this.fadeIn = false;

                Shadow.GetComponent<Renderer>().enabled = true;
            }
        }

        if (this.fadeOut) {
            this.transform.localScale -= Vector3.one * Time.deltaTime * 7;

            if (this.transform.localScale.x <= 0f) {
                this.transform.localScale = Vector3.zero;
                this.fadeIn = false;
                this.fadeOut = false;

                // Deactivation ends the close. OnEnable resets the scale and the flags on the next
                // open.
                this.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Calling Close while the popup is still growing turns the animation into a shrink from its
    /// current scale.
    /// </summary>
    public void Close() {
        SoundManager.Instance.PlaySound("ButtonClick");

        this.fadeIn = false;
        this.fadeOut = true;

        Shadow.GetComponent<Renderer>().enabled = false;
    }
}
