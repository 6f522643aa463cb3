/*
 * Each frame, the material's red channel decays at 2 per second down to a floor of 0.25. Red is
 * then copied into blue and green, so the arrow stays grey with brightness following red. For
 * example, red at 1 reaches the floor after 0.375 seconds.
 */
using System;
using UnityEngine;

[Serializable]
public class CornerArrow : MonoBehaviour
{
    public Renderer myRenderer;

    public CornerArrow()
    {
    }

    public virtual void Update()
    {
        float red;
        Color newColor;
        float blue;
        Color newColor2;
        float green;
        Color newColor3;
        if (myRenderer.material.color.r > 0.25f)
        {
            red = myRenderer.material.color.r - Time.deltaTime * 2;
            newColor = myRenderer.material.color;
            newColor.r = red;
            myRenderer.material.color = newColor;
            // Clamps an overshoot below the floor back to 0.25.
            if (myRenderer.material.color.r < 0.25f)
            {
                red = 0.25f;
                newColor = myRenderer.material.color;
                newColor.r = red;
                myRenderer.material.color = newColor;
            }
        }
        // Runs every frame, even at the floor, keeping blue and green equal to red.
        blue = myRenderer.material.color.r;
        newColor2 = myRenderer.material.color;
        newColor2.b = blue;
        myRenderer.material.color = newColor2;
        green = myRenderer.material.color.r;
        newColor3 = myRenderer.material.color;
        newColor3.g = green;
        myRenderer.material.color = newColor3;
    }

    public virtual void Main()
    {
    }
}
