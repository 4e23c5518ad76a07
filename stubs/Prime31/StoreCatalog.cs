// Stand-in for the app stores' product listings: the products the billing stand-ins (Google IAB,
// Samsung IAP) report, read from StoreCatalog.json (copied beside the build output).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

public static class StoreCatalog
{
	public class Item
	{
		public string productId;
		public string title;
		public string description;
		public string price;
	}

	private static List<Item> _items;

	public static List<Item> Items
	{
		get
		{
			if (_items == null)
				_items = JsonSerializer.Deserialize<List<Item>>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "StoreCatalog.json")),
					new JsonSerializerOptions { IncludeFields = true });
			return _items;
		}
	}

	public static Item Get(string productId)
	{
		return Items.Find(i => i.productId == productId);
	}
}
