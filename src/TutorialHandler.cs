/*
 * Runs a paged tutorial box with one GameObject per page in AllTutorialParts and one bullet image
 * per page in AllIndexParts. CurrentIndexTutorial is the shared page position. Advance and back
 * move the index and redraw the page, and Update shows or hides the Back and Next buttons from
 * that index every frame. Both lists must be the same length, because one page index is used for
 * both.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TutorialHandler : MonoBehaviour
{
    [SerializeField] private Button Next;
    [SerializeField] private Button Back;

    [SerializeField] private GameObject TutorialBox;

    [SerializeField] private List<GameObject> AllTutorialParts;

    [SerializeField] private List<GameObject> AllIndexParts;
    [SerializeField] private Sprite BulletNormal;
    [SerializeField] private Sprite BulletPage;

    [SerializeField] private int CurrentIndexTutorial;

    private void Awake()
    {
        // Runs Update once so the buttons are already right before the first frame.
        Update();
        ShowTutorialPart(CurrentIndexTutorial);
    }

    private void ShowTutorialPart(int part)
    {
        foreach (var item in AllTutorialParts)
        {
            item.SetActive(false);
        }
        foreach (var item in AllIndexParts)
        {
            item.GetComponent<Image>().sprite = BulletNormal;
        }

        AllIndexParts[part].GetComponent<Image>().sprite = BulletPage;

        AllTutorialParts[part].SetActive(true);
        
    }

    public void AdvanceTutorial() 
    {
        AudioHandler.instance.ButtonSound.Play();

        if (CurrentIndexTutorial >= 0 && CurrentIndexTutorial < AllTutorialParts.Count)
        {
            CurrentIndexTutorial++;
            ShowTutorialPart(CurrentIndexTutorial);
        }

    }

    public void ReferseTutorial()
    {
        AudioHandler.instance.ButtonSound.Play();

        if (CurrentIndexTutorial > 0 && CurrentIndexTutorial <= AllTutorialParts.Count)
        {
            CurrentIndexTutorial--;
            ShowTutorialPart(CurrentIndexTutorial);
        }
    }

    public void CloseTutorial()
    {
        AudioHandler.instance.ButtonSound.Play();

        // Only closing on the last page rewinds to the first. With four pages, closing on index 3
        // resets to 0, while closing on index 1 keeps it, so OpenTutorial resumes there.
        if (CurrentIndexTutorial == AllIndexParts.Count - 1)
        {
            CurrentIndexTutorial = 0;
        }

        TutorialBox.SetActive(false);
    }

    public void OpenTutorial()
    {
        AudioHandler.instance.ButtonSound.Play();

        TutorialBox.SetActive(true);
        ShowTutorialPart(CurrentIndexTutorial);
    }

    private void Update()
    {
        if (CurrentIndexTutorial <= 0)
        {
            Back.interactable = false;
            Back.gameObject.SetActive(false);

        }
        else
        {
            Back.interactable = true;
            Back.gameObject.SetActive(true);
        }

        // Next disappears on the last page; with four parts it hides once the index reaches 3, so
        // AdvanceTutorial can't be pressed past the end.
        if (CurrentIndexTutorial >= AllTutorialParts.Count - 1)
        {
            Next.interactable = false;
            Next.gameObject.SetActive(false);
        }
        else
        {
            Next.interactable = true;
            Next.gameObject.SetActive(true);
        }

    }
}
