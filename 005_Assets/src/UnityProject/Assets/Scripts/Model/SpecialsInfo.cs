/*
 * Asset container that holds a list of Special entries.
 */
using System.Collections.Generic;

using UnityEngine;


public class SpecialsInfo : ScriptableObject {
    public List<Special> _special = new List<Special>();
}
