/*
 * Walks a serialized task list in order, showing the current task's title and tip in two text
 * fields and playing a sound when a task is completed. CheckTask completes a task only when the
 * given number equals the current index. Tasks therefore finish strictly in list order, and
 * repeated calls for a finished task do nothing. IsCompleted turns true when the index reaches the
 * end of the list, or when CheckTask receives 7. UpdateUI fades both texts out, swaps their
 * contents midway through a DOTween sequence, then fades them back in with a scale punch.
 */
using DG.Tweening;
using R3;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using Zenject;

[System.Serializable]
public class TaskContainer
{
    public string TaskTitle;
    [TextArea]
    public string TaskTip;
    public bool IsCompleted;
}

public class TaskManager : MonoBehaviour
{
    [Inject]
    private UI_AudioSource uiAudioSource;
    [SerializeField]
    private SoundData _soundTeskComplete;

    [SerializeField] private List<TaskContainer> _tasks;
    [SerializeField] private TMP_Text _taskText;
    [SerializeField] private TMP_Text _tipText;
    
    [Header("Animation Settings")]
    [SerializeField] private float _fadeDuration = 0.3f;
    [SerializeField] private float _punchStrength = 0.2f; 

    /// <summary>
    /// Index of the next unfinished task; it equals _tasks.Count once all are done, which
    /// SetTextValues shows as the all-done message.
    /// </summary>
    private int _currentTaskIndex = 0;
    public readonly ReactiveProperty<bool> IsCompleted = new ReactiveProperty<bool>(false);

    private Sequence _textSequence;
    
    private void Start()
    {
        // Fills in the first task's text immediately, without the fade.
        UpdateUI(false);
    }

    public void CheckTask(int taskNumber)
    {
        if (_currentTaskIndex == taskNumber)
        {
            CompleteCurrentTask();
        }

        if(taskNumber == 7)
        {
            IsCompleted.Value = true;
        }
    }

    public void UpdateUI(bool animate = true)
    {
        // Completes any running sequence, so two never fight over the text alpha and a cut punch
        // leaves no scale behind.
        _textSequence?.Kill(true);

        if (!animate)
        {
            SetTextValues();
            return;
        }

        _textSequence = DOTween.Sequence();
        
        _textSequence.Append(_taskText.DOFade(0f, _fadeDuration))
                     .Join(_tipText.DOFade(0f, _fadeDuration));

        // The swap sits between fade-out and fade-in, so new text appears only while both fields
        // are invisible.
        _textSequence.AppendCallback(() => 
        {
            SetTextValues();
        });

        _textSequence.Append(_taskText.DOFade(1f, _fadeDuration));
        _textSequence.Join(_tipText.DOFade(1f, _fadeDuration));

        _textSequence.Join(_taskText.transform.DOPunchScale(Vector3.one * _punchStrength, _fadeDuration, 10, 1));
    }

    private void SetTextValues()
    {
        if (_currentTaskIndex < _tasks.Count)
        {
            var task = _tasks[_currentTaskIndex];
            _taskText.text = "Задание: " + task.TaskTitle;
            _tipText.text = "Подсказка: " + task.TaskTip;
        }
        else
        {
            _taskText.text = "Все задания выполнены!";
            _tipText.text = "";
        }
    }

    public void CompleteCurrentTask()
    {
        if (_currentTaskIndex < _tasks.Count)
        {
            _tasks[_currentTaskIndex].IsCompleted = true;
            // Advancing before UpdateUI makes the fade show the next task; with three tasks,
            // completing index 2 sets it to 3 and the all-done text appears.
            _currentTaskIndex++;
            UpdateUI();

            uiAudioSource.PlayOneShot(_soundTeskComplete.GetRandomClip());
            Debug.Log("Задание выполнено!");
        }

        if(_currentTaskIndex == _tasks.Count)
        {
            IsCompleted.Value = true;
        }
    }
}
