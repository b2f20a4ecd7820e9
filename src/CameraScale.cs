using UnityEngine;

/// <summary>
/// Zooms the main camera: the destination size is a scale of the size it started with.
/// </summary>
public class CameraScale : Singleton<CameraScale>
{
    private float _originSize;
    private float _destSize;
    private float _speed;

    void Awake()
    {
        _originSize = Camera.main.orthographicSize;
        _destSize = _originSize;
    }

    void Update()
    {
        Camera cam = Camera.main;
        cam.orthographicSize = Mathf.MoveTowards(cam.orthographicSize, _destSize, _speed * Time.deltaTime);
    }

    /// <summary>
    /// Moves to scale times the starting size over seconds; 0 seconds sets it at once.
    /// </summary>
    public void SetDestScale(float scale, float seconds)
    {
        _destSize = _originSize * scale;
        float distance = Mathf.Abs(_destSize - Camera.main.orthographicSize);
        if (seconds <= 0)
        {
            Camera.main.orthographicSize = _destSize;
            _speed = 0;
        }
        else
        {
            _speed = distance / seconds;
        }
    }

    public void RecoverScale()
    {
        SetDestScale(1, 0);
    }
}
