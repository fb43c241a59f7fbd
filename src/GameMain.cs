using UnityEngine;

/// <summary>
/// The start: starts the game clock, enters the menu state and ticks the clock each frame.
/// </summary>
public class GameMain : MonoBehaviour
{
    void Start()
    {
        TimeManager.Instance.Init();
        GameStateManager.Instance.ChangeGS<GSMain>();
    }

    void Update()
    {
        TimeManager.Instance.Update(Time.deltaTime);
    }

    void LateUpdate()
    {
        TimeManager.Instance.LateUpdate(Time.deltaTime);
    }

    void OnDestroy()
    {
        TimeManager.Instance.Destroy();
    }
}
