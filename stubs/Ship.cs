// Plain stand-in for the game's Ship: the physics fields that the plugin's patch writes, and the Awake it follows.
public class Ship : UnityEngine.MonoBehaviour
{
    public float m_force;
    public float m_forceDistance;
    public float m_damping;
    public float m_dampingSideway;
    public float m_dampingForward;
    public float m_angularDamping;
    public float m_rudderSpeed;
    public float m_stearForce;
    public float m_stearForceOffset;
    public float m_backwardForce;
    public float m_rudderRotationMax;
    public float m_sailForceFactor;
    public float m_sailForceOffset;
    public float m_waterImpactDamage;
    public float m_minWaterImpactForce;
    public float m_upsideDownDmg;
    public float m_upsideDownDmgInterval;
    public float m_disableLevel;
    public float m_waterLevelOffset;

    private void Awake()
    {
    }
}
