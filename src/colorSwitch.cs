/*
 * Blinks a sprite between two colors, switching every blinkTimer seconds; the first switch, after
 * one interval, sets onColor.
 */
using UnityEngine;

public class colorSwitch : MonoBehaviour
{

    private float timer = 0;
    private bool isOn = false;

    public float blinkTimer;

    public Color onColor;
    public Color offColor;

    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;

        if (timer >= blinkTimer)
        {
            isOn = !isOn;
            // The timer restarts at zero, dropping any time past blinkTimer.
            timer = 0;

            if (isOn)
            {
                GetComponent<SpriteRenderer>().color = onColor;
            }
            else
            {
                GetComponent<SpriteRenderer>().color = offColor;
            }
        }
    }
}
