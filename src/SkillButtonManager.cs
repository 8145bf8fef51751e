/*
 * Holds references to the prestige buttons for other code to use.
 */
using UnityEngine;

public class SkillButtonManager : MonoBehaviour {

    public PrestigeButton[] prestigeButtons;
}
