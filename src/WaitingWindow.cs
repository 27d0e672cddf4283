/*
 * Shows one waiting window at a time, built from a prefab, and records which event, a product
 * request or a purchase, is awaited. DisplayWaitingWindow replaces any open window and starts a
 * timeout in seconds. Update destroys the window and clears the event once that time has passed,
 * and HideWaitingWindow does the same at once.
 */
using System;
using UnityEngine;

public class WaitingWindow : MonoBehaviour
{
    public const int WAITING_REQUEST_PRODUCT = 1;
    public const int WAITING_BUY_PRODUCT = 2;
    public GameObject waitingWindowPrefab;
    private static WaitingWindow _instance;
    private GameObject _window;
    private int _waitEvent;
    private int _timeout;
    private DateTime _startTime;

    private void Start()
    {
        _instance = this;
        _waitEvent = -1;
    }

    private void Update()
    {
        // Both conditions are needed: before any display, _startTime is the default DateTime and
        // the timeout is zero, so the elapsed time is already huge, but with no window nothing is
        // cleared.
        if (DateTime.Now.Subtract(_startTime).TotalSeconds > _timeout && _window)
        {
            UnityEngine.Object.Destroy(_window);
            _window = null;
            _waitEvent = -1;
        }
    }

    public static WaitingWindow GetInstance()
    {
        return _instance;
    }

    public void DisplayWaitingWindow(string message, int waitEvent, int timeout)
    {
        if (_window)
        {
            UnityEngine.Object.Destroy(_window);
        }
        _window = (UnityEngine.Object.Instantiate(waitingWindowPrefab) as GameObject);
        UILabel label = (_window.transform.FindChild("WaitingLabel").GetComponent(typeof(UILabel)) as UILabel);
        label.text = message;
        _waitEvent = waitEvent;
        _timeout = timeout;
        _startTime = DateTime.Now;
    }

    public void HideWaitingWindow()
    {
        // Hiding also clears the awaited event, as the timeout does.
        if (_window)
        {
            UnityEngine.Object.Destroy(_window);
            _window = null;
        }
        _waitEvent = -1;
    }

    public bool IsWaitingRequestProductInfo()
    {
        return _waitEvent == WAITING_REQUEST_PRODUCT;
    }

    public bool IsWaitingBuy()
    {
        return _waitEvent == WAITING_BUY_PRODUCT;
    }
}
