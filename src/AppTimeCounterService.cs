using System;
using UnityEngine;
using Zenject;

public class AppTimeCounterService : MonoBehaviour, IInitializable
{
    private const float _timeToResetSession = 120f; // сколько сек должно пройти после закрытия, чтобы сессия считалась новой

    private SerializedPrefsFloat _totalSessionTimer;
    private SerializedPrefsFloat _lastSessionTimer;

    private DateTime _appSuspendTime;
    private float _currentSessionTimer; // время активности текущей сессии


    public event Action<float> OnSessionInterrupt;

    public float TotalSessionTimer => _totalSessionTimer.Value;
    public float LastSessionTimer => _lastSessionTimer.Value; // время активности прерванной сессии
    public float CurrentSessionTimer => _currentSessionTimer;

    public void Initialize()
    {
        _lastSessionTimer = new SerializedPrefsFloat("Common.LastSessionTimer", 0f);
        _totalSessionTimer = new SerializedPrefsFloat("Common.TotalSessionTimer", 0f);
    }

    // The saved session is reported at the first frame, once every listener has subscribed in Initialize.
    private void Start()
    {
        // Times of 1 second or less are treated as no previous session and not reported.
        if (_lastSessionTimer.Value > 1f)
        {
            OnSessionInterrupt?.Invoke(_lastSessionTimer.Value);
        }
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            _appSuspendTime = DateTime.UtcNow;
            // Saves the active time at pause so it survives if the app is killed while suspended.
            _lastSessionTimer.Value = _currentSessionTimer;
        }
        // The resume sent at startup comes before any pause set the suspend time, and is no new session.
        else if(_appSuspendTime != default(DateTime) && Mathf.Abs((float)(_appSuspendTime - DateTime.UtcNow).TotalSeconds) > _timeToResetSession)
        {
            OnSessionInterrupt?.Invoke(_lastSessionTimer.Value);
            ResetSessionTimeService();
        }
    }

    private void ResetSessionTimeService()
    {
        _currentSessionTimer = 0;
    }

    protected virtual void ReportLastSessionTime()
    {
    }

    private void Update()
    {
        // Unscaled time keeps counting when the game sets timeScale to 0.
        _currentSessionTimer += Time.unscaledDeltaTime;
        _totalSessionTimer.Value += Time.unscaledDeltaTime;
    }
}
