/*
 * Stacks copies of linePrefab downward under this object, cycling through lineImages for their
 * sprites. position is the running distance below the first line, and each line is placed at y =
 * -(position + initGap). Generate creates lines copies, AddLines and SetLines extend the stack,
 * and Clear destroys all copies and resets position.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuLineGenerator : MonoBehaviour
{
    public GameObject linePrefab;
    public int lines; // Number of lines.
    public Sprite[] lineImages;

    private float position;
    /// <summary>
    /// With the default spacing of 64, the lines sit at y -24, -88, -152 and so on.
    /// </summary>
    private float initGap = 24;
    public float lineDistance = 64;

    private List<GameObject> lineObjects = new List<GameObject>();

    public bool runOnStart = true;

    void Start()
    {
        if (runOnStart)
        {
            Generate();
        }
    }

    /// <summary>
    /// Continues from the current position, so a second call without Clear appends further lines.
    /// An empty lineImages array makes the modulo throw DivideByZeroException.
    /// </summary>
    public void Generate()
    {
        for (int i = 0; i < lines; i++)
        {
            GameObject newObject = GameObject.Instantiate(linePrefab, transform, false);
            newObject.GetComponent<UnityEngine.UI.Image>().sprite = lineImages[i % lineImages.Length];
            newObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0.0f, -position - initGap);
            lineObjects.Add(newObject);
            position += lineDistance;
        }
    }

    /// <summary>
    /// A dist of -1 stands for lineDistance. With empty set to true, position still advances,
    /// leaving a gap, and lineObjects gets no entry, so its indices stop matching line numbers.
    /// </summary>
    public void AddLines(int n, float dist = -1, bool empty = false)
    {
        if(dist == -1)
        {
            dist = lineDistance;
        }

        for (int i = lines; i < lines + n; i++)
        {
            if (!empty)
            {
                GameObject newObject = GameObject.Instantiate(linePrefab, transform, false);
                newObject.GetComponent<UnityEngine.UI.Image>().sprite = lineImages[i % lineImages.Length];
                newObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0.0f, -position - initGap);
                lineObjects.Add(newObject);
            }
            position += dist;
        }
        lines += n;
    }

    /// <summary>
    /// Only grows the stack; an nl at or below lines does nothing.
    /// </summary>
    public void SetLines(int nl)
    {
        if(nl > lines)
        {
            int difference = nl - lines;

            for (int i = lines; i < lines + difference; i++)
            {
                GameObject newObject = GameObject.Instantiate(linePrefab, transform, false);
                newObject.GetComponent<UnityEngine.UI.Image>().sprite = lineImages[i % lineImages.Length];
                newObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0.0f, -position - initGap);
                lineObjects.Add(newObject);
                position += lineDistance;
            }
            lines = nl;
        }
    }

    /// <summary>
    /// Only indices 1 through Count - 1 are acted on, so index 0 and indices out of range are
    /// ignored. The Image is disabled, but the object stays in place.
    /// </summary>
    public void HideLine(int index)
    {
        if(index > 0 && index < lineObjects.Count && lineObjects[index])
        {
            UnityEngine.UI.Image img = lineObjects[index].GetComponent<UnityEngine.UI.Image>();
            if (img)
            {
                img.enabled = false;
            }
        }
    }

    /// <summary>
    /// lines is left unchanged, so later AddLines or SetLines calls count on from the old total.
    /// </summary>
    public void Clear()
    {
        for (int i = 0; i < lineObjects.Count; i++)
        {
            Destroy(lineObjects[i]);
        }
        position = 0;
        lineObjects.Clear();
    }
}
