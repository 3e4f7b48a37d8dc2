/*
 * Weapon table row that adds atk and animRes to Item's fields.
 */
using System;

[Serializable]
public class WeaponItem : Item
{
    public float atk;
    public string animRes;
}
