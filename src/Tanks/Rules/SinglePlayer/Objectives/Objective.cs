/*
 * Component holding an objective's description and whether it is primary.
 */
using UnityEngine;

namespace Tanks.Rules.SinglePlayer.Objectives
{
    public class Objective : MonoBehaviour
    {
        public string objectiveDescription;
        public bool isPrimaryObjective;
    }
}
