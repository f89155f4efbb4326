using System.Collections.Generic;
using UnityEngine;

public class Tutorial_Play : MonoBehaviour
{
    public string linename1;
    public string linename2;

    private GameObject tutorialPage;

    private int lineIndex;
    private List<GameObject> lines;    // Lines
    private int frameCount = 1; // Just for UI Animation

    private void OnEnable()
    {
        tutorialPage = new GameObject();
        lines = new List<GameObject>();
        lineIndex = 0;

        GameObject line = (GameObject)Instantiate(Resources.Load(linename1));
        line.transform.parent = tutorialPage.transform;
        lines.Add(line);

        GameObject line2 = (GameObject)Instantiate(Resources.Load(linename2));
        lines.Add(line2);
        line2.SetActive(false);
        line2.transform.parent = tutorialPage.transform;
    }

    private void OnDisable()
    {
        // Both frames are children of the holder, so this destroys them too.
        Destroy(tutorialPage);
    }

    private void Update()
    {
        // frameCount starts at 1, so the first swap comes on the 20th Update, then every 20 after.
        if (frameCount % 20 == 0)
        {
            lines[lineIndex].SetActive(false);
            // lineIndex only holds 0 or 1, so this shows the other frame.
            lines[(lineIndex + 1) % 2].SetActive(true);
            lineIndex = (lineIndex + 1) % 2;
        }
        frameCount++;
    }
}
