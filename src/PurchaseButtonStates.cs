/*
 * Enumerates five purchase button states, with Hide as the default zero value.
 */
using System;

[Serializable]
public enum PurchaseButtonStates
{
	Hide,
	Active,
	Purchase,
	NotEnoughMoney,
	NotAvailable
}
