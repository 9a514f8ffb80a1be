/*
 * Turns the player left while GameManager.Instance.leftPress is set, and lets the turn ease off
 * after release. Holding ramps the static curve_pow toward curve_max and, each frame, rotates the
 * player, spins the radar base and inner ring in opposite directions, and picks a banking sprite
 * from PlayerMove.me.r. On release the turn keeps going more weakly while curve_pow decays, for as
 * long as count stays under curve_max. OnPointerDown sets the shared flag. OnMouseUp clears it,
 * and a 0.1 s coroutine restores the neutral sprite when neither side is held. PlayerMove.me must
 * already be set before Update runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class LeftButton : MonoBehaviour, IPointerDownHandler {
    public GameObject player;

    /// <summary>
    /// Static, so there is one value for the whole type; it is reset to 0 in Start.
    /// </summary>
    public static float curve_pow;
    private float curve_max;

    private bool isPress;

    /// <summary>
    /// Seconds since the last OnMouseUp; the release decay runs only while this is below curve_max.
    /// </summary>
    private float count;
    // Use this for initialization
    void Start()
    {
        curve_pow = 0;
        curve_max = 0.8f;

        count = 0f;
    }

    // Update is called once per frame
    void Update()
    {
        if (GameManager.Instance.leftPress)
        {
            // Adds frame time, so from 0 it reaches 0.8 after about 0.8 s of holding; it can
            // overshoot by up to one frame.
            if (curve_pow < curve_max)
            {
                curve_pow += Time.smoothDeltaTime;
            }
            // At curve_pow 0.8 this turns 45 × 0.8 × 3.4 = 122.4 degrees per second, and the radar
            // below turns 108 degrees per second.
            player.gameObject.transform.Rotate(0, 0, 45 * curve_pow * Time.smoothDeltaTime * 3.4f);

            PlayerMove.me.radar_base.transform.localEulerAngles += new Vector3(0, 0, -45 * curve_pow * Time.smoothDeltaTime * 3f);
            PlayerMove.me.radar_inner.transform.localEulerAngles += new Vector3(0, 0, 45 * curve_pow * Time.smoothDeltaTime * 3f);

            // Below 0.03 shows r[0], below 0.15 shows r[1], otherwise r[2].
            if (curve_pow < 0.03f)
            {
                PlayerMove.me.spr.sprite = PlayerMove.me.r[0].sprite;
            }
            else if (curve_pow < 0.15f)
            {
                PlayerMove.me.spr.sprite = PlayerMove.me.r[1].sprite;
            }
            else
                PlayerMove.me.spr.sprite = PlayerMove.me.r[2].sprite;
        }
        else
        {
            if (!GameManager.Instance.leftPress && count < curve_max)
            {
                if (curve_pow > 0.01f)
                {
                    // From 0.8, the value falls to 0.01 or less after about 0.79 s, which fits
                    // inside the count window.
                    curve_pow -= Time.smoothDeltaTime;

                    // The residual turn uses smaller factors; at curve_pow 0.8 this is 46.8
                    // degrees per second.
                    player.gameObject.transform.Rotate(0, 0, 45 * curve_pow * Time.smoothDeltaTime * 1.3f);
                    PlayerMove.me.radar_base.transform.localEulerAngles += new Vector3(0, 0, -45 * curve_pow * Time.smoothDeltaTime * 2.6f);
                    PlayerMove.me.radar_inner.transform.localEulerAngles += new Vector3(0, 0, 45 * curve_pow * Time.smoothDeltaTime * 2.6f);
                }
                else
                {
                    curve_pow = 0;
                    // The neutral sprite is set only when the right-turn flag is not also held.
                    if (!GameManager.Instance.rightPress)
                    {
                        PlayerMove.me.spr.sprite = PlayerMove.me.r[0].sprite;
                    }
                }

                count += Time.smoothDeltaTime;
            }
        }


    }

    public void OnPointerDown(PointerEventData eventData)
    {
        GameManager.Instance.leftPress = true;
    }
    public void OnMouseUp()
    {
        GameManager.Instance.leftPress = false;
        PlayerMove.me.spr.sprite = PlayerMove.me.r[1].sprite;
        // Restarts the release window so that the decay in Update can run again.
        count = 0f;
        StartCoroutine(_OnMouseUp());
    }
    public IEnumerator _OnMouseUp()
    {
        // The delay lets a press that follows quickly keep its banking sprite.
        yield return new WaitForSeconds(0.1f);
        if (!GameManager.Instance.leftPress && !GameManager.Instance.rightPress)
        {
            PlayerMove.me.spr.sprite = PlayerMove.me.r[0].sprite;
        }
    }
}
