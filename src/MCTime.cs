/*
 * Keeps three separate time-scale factors, for pause, introduction and bullet time, and writes
 * their product to Time.timeScale whenever any one of them is set, so changing one factor keeps
 * the others' effect.
 */
using UnityEngine;

public static class MCTime
{
    public static void ResetTimeScale()
    {
        _pauseTimeScale = 1f;
        _introductionTimeScale = 1f;
        _bulletTimeScale = 1f;
        
        Time.timeScale = 1f;
    }

    public static float PauseTimeScale
    {
        get
        {
            return _pauseTimeScale;
        }

        set
        {
            _pauseTimeScale = value;
            // For example, pause 1, introduction 0.5 and bullet 0.2 give 0.1; any factor at 0
            // holds time at 0 until that factor changes.
            Time.timeScale = _pauseTimeScale * _introductionTimeScale * _bulletTimeScale;
        }
    }

    public static float IntroductionTimeScale
    {
        get
        {
            return _introductionTimeScale;
        }

        set
        {
            _introductionTimeScale = value;
            Time.timeScale = _pauseTimeScale * _introductionTimeScale * _bulletTimeScale;
        }
    }

    public static float BulletTimeScale
    {
        get
        {
            return _bulletTimeScale;
        }

        set
        {
            _bulletTimeScale = value;
            Time.timeScale = _pauseTimeScale * _introductionTimeScale * _bulletTimeScale;
        }
    }

    public static float timeScale
    {
        // Reads the engine value, which differs from the product if Time.timeScale was written
        // elsewhere since the last factor change.
        get { return Time.timeScale; }
    }

    private static float _pauseTimeScale = 1f;

    private static float _introductionTimeScale = 1f;

    private static float _bulletTimeScale = 1f;
}
