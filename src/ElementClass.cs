/*
 * Plain field-only record describing one element and its sprite, with no logic.
 */
using UnityEngine;

public class ElementClass   {

    public string name;
    public string cata;
    public bool is_prime;
    public Sprite EleImg;
    public bool have_it;

}
