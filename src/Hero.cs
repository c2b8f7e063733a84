/*
 * Scene component holding one integer value; it has no behaviour.
 */
using UnityEngine;

public class Hero : MonoBehaviour {

    public int value;
}
