/*
 * Holds one skill icon's button, image, new-skill marker and flag, and its three particle effects.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillIcon : MonoBehaviour
{
    public RewiredButton rewiredButton;
    public Image icon;
    public GameObject newSkillMarker;
    public bool itsNewSkill;

    public ParticleSystem disappearParticle;
    public ParticleSystem startMoveParticles;
    public ParticleSystem endMoveParticles;
}
