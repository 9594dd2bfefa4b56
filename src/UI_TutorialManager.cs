/*
 * Pages through an array of CanvasGroups as a tutorial. StartTutorial hides every page and shows
 * the first immediately. ShowNextPage and ShowPreviousPage move only within the array bounds,
 * fading the old page out and fading and scaling the new one in with tweens that ignore time
 * scale. EndTutorial sets Time.timeScale to 1, hides the current page and this object, and sets
 * IsCompleted.
 */
using DG.Tweening;
using R3;
using UnityEngine;

public class UI_TutorialManager : MonoBehaviour
{
    [Header("Settings")]
    [SerializeField] private float fadeDuration = 0.3f;
    [SerializeField] private Vector3 startScale = new Vector3(0.8f, 0.8f, 0.8f);
    public readonly ReactiveProperty<bool> IsCompleted = new ReactiveProperty<bool>(false);

    public CanvasGroup[] pages;
    private int _currentPageIndex;

    public void StartTutorial()
    {
        //Устанавливаем лист на всякий случай 
        for (int i = 0; i < pages.Length; i++)
        {
            pages[i].alpha = 0;
            pages[i].gameObject.SetActive(false);
        }
        gameObject.SetActive(true);
        _currentPageIndex = 0;
        // Page 0 is shown unconditionally, so the array needs at least one page.
        pages[0].alpha = 1;
        pages[0].gameObject.SetActive(true);
    }


    public void ShowNextPage()
    {
        if (_currentPageIndex < pages.Length - 1)
        {
            SwitchPage(_currentPageIndex + 1);
        }
    }

    public void ShowPreviousPage()
    {
        if (_currentPageIndex > 0)
        {
            SwitchPage(_currentPageIndex - 1);
        }
    }

    private void SwitchPage(int index)
    {
        CanvasGroup oldPage = pages[_currentPageIndex];
        CanvasGroup newPage = pages[index];

        // The index changes before the fades start, so a second click during a transition moves on
        // from the new page.
        _currentPageIndex = index;

        // Скрываем текущую страницу
        oldPage.DOFade(0, fadeDuration).SetUpdate(true).OnComplete(() => 
        {
            oldPage.gameObject.SetActive(false);
        });

        // Показываем новую страницу
        newPage.gameObject.SetActive(true);
        newPage.alpha = 0;
        newPage.transform.localScale = startScale; 

        newPage.DOFade(1, fadeDuration).SetUpdate(true);
        
        newPage.transform.DOScale(Vector3.one, fadeDuration)
            .SetEase(Ease.OutBack)
            .SetUpdate(true); 
    }

    public void EndTutorial()
    {
        Time.timeScale = 1;
        pages[_currentPageIndex].gameObject.SetActive(false);
        gameObject.SetActive(false);
        IsCompleted.Value = true;
    }
}
