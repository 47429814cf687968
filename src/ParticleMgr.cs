using UnityEngine;

/// <summary>
/// Plays an effect: the particle prefab of that name, placed at a position. An empty name, as the
/// sheets give for "None", plays nothing.
/// </summary>
public static class ParticleMgr
{
    public static void Play(string strName, Vector3 vPos)
    {
        Play(strName, vPos, Vector3.one);
    }

    public static void Play(string strName, Vector3 vPos, Vector3 vScale)
    {
        if (string.IsNullOrEmpty(strName))
            return;

        GameObject goParticle = Object.Instantiate(Resources.Load<GameObject>("Particles/" + strName));
        goParticle.transform.position = vPos;
        goParticle.transform.localScale = vScale;
    }
}
