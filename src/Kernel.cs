/*
 * Plain missile that uses only the base flight and hit behaviour.
 */
using UnityEngine;

public class Kernel : Missile {
}
