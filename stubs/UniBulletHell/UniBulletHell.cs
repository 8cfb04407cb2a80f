// Stand-in for the Uni Bullet Hell library: not the real library. A shot controller runs its list
// of shots in turn; each shot instantiates its bullet prefab (which carries the project's own bullet
// script) and moves the bullets in its pattern. Angles are degrees counter-clockwise from straight
// up, so 180 fires down the screen.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class UbhShotInfo
{
    public UbhBaseShot m_shotObj;
    public float m_afterDelay = 0.1f;
}

public class UbhShotCtrl : MonoBehaviour
{
    public bool m_startOnAwake;
    public float m_startOnAwakeDelay;
    public bool m_loop = true;
    public List<UbhShotInfo> m_shotList = new List<UbhShotInfo>();

    Coroutine routine;

    /// <summary>True while the shot routine runs.</summary>
    public bool shooting { get; private set; }

    private void Start()
    {
        if (m_startOnAwake) StartShotRoutine(m_startOnAwakeDelay);
    }

    public void StartShotRoutine() => StartShotRoutine(0f);

    public void StartShotRoutine(float startDelay)
    {
        if (shooting || m_shotList.Count == 0) return;
        shooting = true;
        routine = StartCoroutine(ShotRoutine(startDelay));
    }

    public void StopShotRoutine()
    {
        if (routine != null) StopCoroutine(routine);
        routine = null;
        shooting = false;
    }

    IEnumerator ShotRoutine(float startDelay)
    {
        if (startDelay > 0f) yield return new WaitForSeconds(startDelay);
        do
        {
            foreach (UbhShotInfo info in m_shotList.ToArray())
            {
                if (info.m_shotObj != null) info.m_shotObj.Shot();
                yield return new WaitForSeconds(info.m_afterDelay);
            }
        } while (m_loop);
        shooting = false;
        routine = null;
    }
}

/// <summary>What every shot has: the bullet, how many, how fast.</summary>
public abstract class UbhBaseShot : MonoBehaviour
{
    public GameObject m_bulletPrefab;
    public int m_bulletNum = 5;
    public float m_bulletSpeed = 2f;

    public abstract void Shot();

    protected UbhBullet Fire(float angle)
    {
        if (m_bulletPrefab == null) return null;
        GameObject bullet = Instantiate(m_bulletPrefab, transform.position, Quaternion.Euler(0f, 0f, angle));
        UbhBullet mover = bullet.GetComponent<UbhBullet>() ?? bullet.AddComponent<UbhBullet>();
        mover.angle = angle;
        mover.speed = m_bulletSpeed;
        return mover;
    }
}

/// <summary>Bullets at random angles within a range around a centre angle.</summary>
public class UbhRandomShot : UbhBaseShot
{
    public float m_randomCenterAngle = 180f;
    public float m_randomRangeSize = 90f;

    public override void Shot()
    {
        for (int i = 0; i < m_bulletNum; i++)
            Fire(m_randomCenterAngle + UnityEngine.Random.Range(-m_randomRangeSize / 2f, m_randomRangeSize / 2f));
    }
}

/// <summary>An n-way fan around a centre angle whose bullets weave in a sine wave.</summary>
public class UbhSinWaveBulletNwayShot : UbhBaseShot
{
    public float m_centerAngle = 180f;
    public float m_betweenAngle = 15f;
    public float m_waveSpeed = 5f;
    public float m_waveRangeSize = 20f;

    public override void Shot()
    {
        for (int i = 0; i < m_bulletNum; i++)
        {
            UbhBullet bullet = Fire(m_centerAngle + (i - (m_bulletNum - 1) / 2f) * m_betweenAngle);
            if (bullet != null)
            {
                bullet.waveSpeed = m_waveSpeed;
                bullet.waveRange = m_waveRangeSize;
            }
        }
    }
}

/// <summary>A straight line of bullets aimed at a target when fired: its target, else the object
/// tagged "Player".</summary>
public class UbhLinearLockOnShot : UbhBaseShot
{
    public Transform m_targetTransform;
    public float m_betweenDelay = 0.1f;

    public override void Shot()
    {
        StartCoroutine(ShotLine());
    }

    IEnumerator ShotLine()
    {
        Transform target = m_targetTransform != null ? m_targetTransform : GameObject.FindGameObjectWithTag("Player")?.transform;
        Vector3 to = target != null ? target.position - transform.position : Vector3.down;
        float angle = Mathf.Atan2(to.y, to.x) * Mathf.Rad2Deg - 90f;
        for (int i = 0; i < m_bulletNum; i++)
        {
            Fire(angle);
            yield return new WaitForSeconds(m_betweenDelay);
        }
    }
}

/// <summary>Moves a fired bullet along its angle, weaving if told to, and removes it once it is
/// far off screen.</summary>
public class UbhBullet : MonoBehaviour
{
    public float angle;
    public float speed;
    public float waveSpeed;
    public float waveRange;
    float age;

    private void Update()
    {
        age += Time.deltaTime;
        float heading = angle + (waveSpeed > 0f ? Mathf.Sin(age * waveSpeed) * waveRange : 0f);
        transform.position += Quaternion.Euler(0f, 0f, heading) * Vector3.up * speed * Time.deltaTime;
        Camera cam = Camera.main;
        Vector3 v = cam != null ? cam.WorldToViewportPoint(transform.position) : new Vector3(0.5f, 0.5f, 0f);
        if (v.x < -0.5f || v.x > 1.5f || v.y < -0.5f || v.y > 1.5f || age > 30f) Destroy(gameObject);
    }
}
