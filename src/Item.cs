/*
 * Base fields shared by weapon, equipment and consumable table rows.
 */
using System;

[Serializable]
public class Item  
{
    public int id;
    public string name;
    public int itemType;
    public string describe;
    public string imgRes;
    public string assestRes;
}
