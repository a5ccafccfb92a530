/*
 * While the pointer is held down, each frame samples the texture under it, stores the color in a
 * static field and notifies CarPresenter. Leaving the rect ends picking until the next press.
 */
using UnityEngine.EventSystems;
using UnityEngine;
using UnityEngine.UI;

        public class SimplestColorPicker : MonoBehaviour
{

    public static Color lastPickedColor = Color.red;

    public Texture2D tex;

    bool bPointerActive;

    public void OnPointerDown()
    { bPointerActive = true; }

    public void OnPointerUp()
    { bPointerActive = false; }

    public void Update()
    {
        if (!bPointerActive)
        return;

        // The offset from the pivot is divided by world scale to get local units. With v then
        // negated, u and v fall in 0 to 1 only when the pivot is at the top-left and y grows
        // downward.
        Vector3 localPos = Input.mousePosition - this.transform.position;
        localPos.x = localPos.x / this.transform.lossyScale.x;
        localPos.y = localPos.y / this.transform.lossyScale.y;

        // get position
        // normalize = 0 - 1
        float u = 0, v = 0;
        u = localPos.x / this.GetComponent<RectTransform>().rect.width;
        v = localPos.y / this.GetComponent<RectTransform>().rect.height;

        v = -v;

        if(u<0 ||u>1)
        {
            bPointerActive = false;
            return;
        }

        if (v < 0 || v > 1)
        {
            bPointerActive = false;
            return;
        }

        int x = Mathf.Min((int) (tex.width * u), tex.width - 1);
        int y = (int) (tex.height * v);
        // Texture rows count up from the bottom, so v is flipped here. For example, v = 0 at the
        // top edge gives y = 0 and ny = height - 1, the top row.
        int ny = Mathf.Min(tex.height - y, tex.height - 1);
        // get pixels from input
        Color color = tex.GetPixel(x, ny);
        // assign to colour variable

        lastPickedColor = color;

        CarPresenter.instance.onColorSelected();
        
    }
}
