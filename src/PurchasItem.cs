/*
 * Plain holder of one store item's details, with price kept as text.
 */
using UnityEngine;

public class PurchasItem
{
	public string Identifer { get; set; }

	public string Title { get; set; }

	public string Description { get; set; }

	public string Price { get; set; }
}
