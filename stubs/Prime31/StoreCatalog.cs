// Stand-in for the app stores' product listings: the products the billing stand-ins (Google IAB,
// Samsung IAP) report, read from StoreCatalog.json (beside the build output, or stubs/Prime31/).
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

	public static string path;
	private static List<Item> _items;

	public static List<Item> Items
	{
		get
		{
			if (_items == null)
			{
				string file = path ?? Find();
				_items = file == null ? new List<Item>() :
					JsonSerializer.Deserialize<List<Item>>(File.ReadAllText(file), new JsonSerializerOptions { IncludeFields = true });
			}
			return _items;
		}
	}

	public static Item Get(string productId)
	{
		return Items.Find(i => i.productId == productId);
	}

	private static string Find()
	{
		string local = Path.Combine(AppContext.BaseDirectory, "StoreCatalog.json");
		if (File.Exists(local))
			return local;
		for (DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
		{
			string file = Path.Combine(dir.FullName, "stubs", "Prime31", "StoreCatalog.json");
			if (File.Exists(file))
				return file;
		}
		UnityEngine.Debug.LogWarning("StoreCatalog.json not found: the stores list no products");
		return null;
	}
}
