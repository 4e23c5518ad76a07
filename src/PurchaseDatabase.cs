/*
 * Loads product definitions from the XML text asset "Products" under Resources into a singleton
 * dictionary keyed by product id. Each Product element under the document's last top-level node
 * goes through Product.Deserialize. Only products with a known type and a non-empty id are kept,
 * and a repeated id replaces the earlier one. Each child element of a product becomes a map of its
 * attributes, filed under the element name, unless its bundleIdentifier differs from the build's.
 * products stays null until a load succeeds, and GetProductsForPlatform returns the products that
 * have metadata for a given platform name.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System;

public class PurchaseDatabase : SingletonBehaviour<PurchaseDatabase>
{
    /// <summary>
    /// Null until a load succeeds; PurchaseSystemBase and DummyPurchaseSystem index it without
    /// checking.
    /// </summary>
    Dictionary<string, Product> _products = null;
    
    public Dictionary<string, Product> products
    {
        get
        {
            return _products;
        }
    }
    
    /// <summary>
    /// PurchaseSystem.RegisterSystem calls this when a database instance exists; each call rebuilds
    /// the dictionary from scratch.
    /// </summary>
    public void LoadProducts()
    {
        DebugUtils.Log("Loading products");

        DeserializeProducts("Products");
    }
    
    public Dictionary<string, Product> GetProductsForPlatform(string platform)
    {
        Dictionary<string, Product> productsForPlatform = new Dictionary<string, Product>();
        
        if(_products == null)
        {
            DebugUtils.LogError("Products not yet loaded");
            return productsForPlatform;
        }

        foreach(Product product in _products.Values)
        {
            // A product counts when it has an element with exactly this name, even one with no
            // attributes.
            if(product.GetPlatformMetadata(platform) != null)
            {
                productsForPlatform[product.id] = product;
            }
        }

        return productsForPlatform;
    }
    
    void DeserializeProducts(string filename)
    {
        // Resources.Load takes the path without its extension, so "Products" matches Products.xml.
        TextAsset asset = Resources.Load(filename, typeof(TextAsset)) as TextAsset;

        if (asset == null)
        {
            DebugUtils.LogError("Unable to find " + filename + ".xml in the Resources folder");
            return;
        }

        XmlDocument xmlDocument = new XmlDocument();

        // Malformed XML throws here, before _products is replaced, so any earlier table stays in
        // place.
        xmlDocument.LoadXml(asset.text);

        _products = new Dictionary<string, Product>();

        // The last top-level node serves as the root; children other than Product elements are
        // skipped.
        foreach (XmlNode productsNode in xmlDocument.LastChild.ChildNodes)
        {
            Product product = null;

            switch (productsNode.Name)
            {
                case "Product":
                    product = Product.Deserialize(productsNode);
                    break;

                default:
                    break;
            }

            if (product != null)
            {
                if (product.isValid)
                {
                    // A later product with the same id overwrites the earlier one.
                    _products[product.id] = product;
                }
                else
                {
                    DebugUtils.LogError("Error parsing product " + product.id);
                }
            }
        }
    }
    
    void DebugPrint()
    {
        DebugUtils.Log(_products.Count + " Products:");
        
        foreach(Product product in _products.Values)
        {
            product.DebugPrint();
        }
    }
    
    public class Product
    {
        /// <summary>
        /// Unknown marks a product with no type attribute, and isValid rejects it.
        /// </summary>
        public enum Type { Unknown, Consumable, NonConsumable, Subscription };

        public Type type;
        public string id;
        public string price;
        public string description;

        /// <summary>
        /// Platform element name, then attribute name, then attribute value.
        /// </summary>
        Dictionary<string, Dictionary<string, string>> _platformMetadata;

        public Product()
        {
            type = Type.Unknown;
            id = string.Empty;
            price = string.Empty;
            description = string.Empty;
            _platformMetadata = new Dictionary<string, Dictionary<string, string>>();
        }
        
        public static Product Deserialize(XmlNode productNode)
        {
            Product product = new Product();
            
            XmlAttributeCollection attributes = productNode.Attributes;

            foreach (XmlAttribute attribute in attributes)
            {
                switch (attribute.Name)
                {
                    case "type":
                        // Enum.Parse is case-sensitive and throws on a name outside Type;
                        // attributes other than these four are ignored.
                        product.type = (Product.Type) Enum.Parse(typeof(Product.Type), attribute.Value);
                        break;

                    case "id":
                        product.id = attribute.Value;
                        break;
                        
                    case "price":
                        product.price = attribute.Value;
                        break;

                    case "description":
                        product.description = attribute.Value;
                        break;
                }
            }

            // now for each platform metadata node check that we're allowed to add it (bundle ID must match our bundle ID)
            foreach(XmlNode platformMetadataNode in productNode.ChildNodes)
            {
                Dictionary<string,string> platformMetadata = new Dictionary<string, string>();
                
                foreach(XmlAttribute attribute in platformMetadataNode.Attributes)
                {
                    platformMetadata[attribute.Name] = attribute.Value;
                }
                
                // reject if this platform metadata is not for our build
                if(platformMetadata.ContainsKey("bundleIdentifier"))
                {
                    // The build's value defaults to empty when BuildPrefs has none.
                    if(BuildPrefs.GetString("bundleIdentifier", string.Empty) != platformMetadata["bundleIdentifier"])
                        continue;
                }
                
                // Elements without bundleIdentifier are kept for every build; a later element with
                // the same name replaces an earlier one.
                product._platformMetadata[platformMetadataNode.Name] = platformMetadata;
            }

            return product;
        }
        
        public Dictionary<string,string> GetPlatformMetadata(string platform)
        {
            if(_platformMetadata.ContainsKey(platform))
                return _platformMetadata[platform];
            
            return null;
        }

        public bool isValid
        {
            get
            {
                // The constructor sets id to empty, so a product with no id attribute fails this
                // check.
                return type != Type.Unknown && id != string.Empty;
            }
        }
        
        public void DebugPrint()
        {
            string str = string.Empty;
            
            str += "Id: " + id + " Type: " + type + " Description: '" + description + "' Price: " + price + "\n";
            
            foreach(string key in _platformMetadata.Keys)
            {
                str += "Platform " + key + ": { ";
                
                foreach(string metadataKey in _platformMetadata[key].Keys)
                {
                    str += metadataKey + " : " + _platformMetadata[key][metadataKey] + "; ";
                }
                
                str += "}";
            }
            
            DebugUtils.Log(str);
        }
    }
}
