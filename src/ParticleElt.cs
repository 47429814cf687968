/*
 * Places a group of particle systems and plays them together, then reports through isPlaying
 * whether the longest of their start lifetimes has run out. Each Play overload sets the transform
 * and then calls the parameterless Play. All overloads set local position except the one that
 * takes a scale only, which sets world position.
 */
using UnityEngine;

public class ParticleElt : MonoBehaviour
{
    public ParticleSystem[] ps;
    float fPlaytime;
    float fEndTime;

    public void Play(Vector3 vPos)
    {
        transform.localPosition = vPos;
        transform.localRotation = Quaternion.identity;
        Play();
    }

    public void Play(Transform tr)
    {
        transform.localPosition = tr.localPosition;
        transform.localRotation = tr.localRotation;
        Play();
    }

    public void Play(Vector3 vPos, Vector3 vSca)
    {
        transform.position = vPos;
        transform.localRotation = Quaternion.identity;
        transform.localScale = vSca;
        Play();
    }

    public void Play(Vector3 vPos, Quaternion qRot, Vector3 vSca)
    {
        transform.localPosition = vPos;
        transform.localRotation = qRot;
        transform.localScale = vSca;
        Play();
    }

    /// <summary>
    /// Lifetimes of 1.5 and 2.0 give fPlaytime 2.0, which is kept once it is non-zero. Played at
    /// real time 10, isPlaying stays true until 12, whatever the time scale.
    /// </summary>
    public void Play()
    {
        if (fPlaytime == 0)
        {
            for (int i = 0; i < ps.Length; i++)
            {
                if (fPlaytime < ps[i].main.startLifetime.constantMax)
                    fPlaytime = ps[i].main.startLifetime.constantMax;
            }
        }

        fEndTime = Time.realtimeSinceStartup + fPlaytime;

        for (int i = 0; i < ps.Length; i++)
            ps[i].Play();
    }

    public bool isPlaying
    {
        get { return Time.realtimeSinceStartup < fEndTime; }
    }
}
