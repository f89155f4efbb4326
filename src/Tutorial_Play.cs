using System.Collections.Generic;
using UnityEngine;

public class Tutorial_Play : MonoBehaviour
{
    public string linename1;
    public string linename2;

    private GameObject tutorialPage;

    private int i; // Line Index
    private List<GameObject> lines;    // Lines
    private int index = 1; // Just for UI Animation

    private void OnEnable()
    {
        tutorialPage = new GameObject();
        lines = new List<GameObject>();
        i = 0;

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
        // index starts at 1, so the first swap comes on the 20th Update, then every 20 after.
        if (index % 20 == 0)
        {
            lines[i].SetActive(false);
            // i only holds 0 or 1, so this shows the other frame.
            lines[(i + 1) % 2].SetActive(true);
            i = (i + 1) % 2;
        }
        index++;
    }
}
