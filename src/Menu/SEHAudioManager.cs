/*
 * Plays sounds through two sources on one object: one for effects and music, and one for role
 * voices. Both are paused and resumed together when the time manager reports a global pause. A
 * role voice can repeat on a timer, and starting another voice or stopping cancels that timer.
 */
using UnityEngine;

public class SEHAudioManager : MonoSingleton<SEHAudioManager>, IPause
{
    private AudioSource mSound;
    private AudioSource mRoleVoice;
    private string mRoleAudio;

    public bool _CanPause { get { return true; } }

    void Awake()
    {
        mSound = gameObject.AddComponent<AudioSource>();
        mRoleVoice = gameObject.AddComponent<AudioSource>();
        TimeManager.Instance.RegisterNotify(this);
    }

    public void OnAppGlobalPause(bool pause)
    {
        if (pause)
        {
            mSound.Pause();
            mRoleVoice.Pause();
        }
        else
        {
            mSound.UnPause();
            mRoleVoice.UnPause();
        }
    }

    public void PlayAudio(string name, bool isLoop = false, bool isOneShot = false)
    {
        AudioClip clip = Resources.Load<AudioClip>("Audio/" + name);
        if (isOneShot)
        {
            // PlayOneShot layers over the current clip instead of replacing it, and isLoop has no
            // effect on it.
            mSound.PlayOneShot(clip);
            return;
        }
        mSound.clip = clip;
        mSound.loop = isLoop;
        mSound.Play();
    }

    /// <summary>
    /// Plays a role voice; with seconds above 0 it plays again every seconds until the next role
    /// voice or StopAllRoleAudio.
    /// </summary>
    public void PlayRoleAudio(string name, float seconds = 0f)
    {
        // Cancels the previous voice's repeat first, so at most one voice repeats at a time.
        CancelInvoke();
        mRoleAudio = name;
        RoleAudio();
        if (seconds > 0f)
        {
            InvokeRepeating("RoleAudio", seconds, seconds);
        }
    }

    void RoleAudio()
    {
        mRoleVoice.clip = Resources.Load<AudioClip>("Audio/" + mRoleAudio);
        mRoleVoice.Play();
    }

    public void StopAllRoleAudio()
    {
        CancelInvoke();
        mRoleVoice.Stop();
    }
}
