/*
 * Marks an object as harmful; HealthManager subtracts damage on contact.
 */
using UnityEngine;

public class Damage : MonoBehaviour
{

    public int damage = 1;
}
