/*
 * Controls a two-layer particle fire made of this object's ParticleSystem and the one on its first
 * child. Start registers the instance for GetInstance and hides both layers. SetFireEnable shows
 * or hides the layers by activating their game objects, and SetFireSize scales their start speed
 * and size from an input clamped to 0.05 to 1.
 */
using UnityEngine;

public class ClockFire : MonoBehaviour
{
    private static ClockFire _instance;
    private ParticleSystem _particle;
    private ParticleSystem _particle1;
    private float fireFactor = 1f;

    private void Start()
    {
        _particle = (GetComponent(typeof(ParticleSystem)) as ParticleSystem);
        _particle1 = (transform.GetChild(0).GetComponent(typeof(ParticleSystem)) as ParticleSystem);
        _instance = this;
        this._particle.enableEmission = false;
        SetFireEnable(false);
    }

    private void Update()
    {
    }

    public static ClockFire GetInstance()
    {
        return _instance;
    }

    public void SetFireEnable(bool f)
    {
        this._particle.gameObject.SetActive(f);
        this._particle.transform.GetChild(0).gameObject.SetActive(f);
    }

    public void SetFireSize(float fSize)
    {
        if (fSize < 0.05f)
        {
            fSize = 0.05f;
        }
        if (fSize > 1f)
        {
            fSize = 1f;
        }
        // With fSize 0.5, the outer layer gets speed 0.1 and size 0.05, and the child layer gets
        // half of each.
        this._particle.startSpeed = fSize * this.fireFactor / 5f;
        this._particle.startSize = fSize * this.fireFactor / 10f;
        this._particle1.startSpeed = fSize * this.fireFactor / 10f;
        this._particle1.startSize = fSize * this.fireFactor / 20f;
    }
}
