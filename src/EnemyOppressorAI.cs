/*
 * Subclass of NpcAI that adds nothing, so it runs the base AI unchanged.
 */
using UnityEngine;
public class EnemyOppressorAI : NpcAI {
}
