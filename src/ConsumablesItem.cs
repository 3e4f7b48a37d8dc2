/*
 * Consumable table row; adds no fields to Item.
 */
using System;

[Serializable]
public class ConsumablesItem : Item
{
}
