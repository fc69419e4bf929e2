using System;
using System.Collections.Generic;

namespace WindowsUnityInterface {
    public class IAP {
        public static EventHandler<ProductListReceivedArgs> productListReceived;
        public static EventHandler<RestoreProductsReceivedArgs> restoreProductsReceived;
        public static EventHandler<PurchaseSuccesfulArgs> purchaseSuccesful;
        public static EventHandler<PurchaseFailedArgs> purchaseFailed;

        static string[] productNames = { "product1", "product2", "product3" };
        static bool[] productDurables = { true, false, false };
        static string[] productPrices = { "1.00€", "2.00$", "3.00€" };
        static int[] restorableProducts = { 0, 2 };
        static string prefix = "";
        static string nameSeparator = "";
        static string suffixSeparator = "";

        //===================================================================
        // Public methods

        public static void SetBase( String[] _productNames, Boolean[] _productDurables, String[] _productPrices, int[] _restorableProducts ) {
            productNames = _productNames;
            productDurables = _productDurables;
            productPrices = _productPrices;
            restorableProducts = _restorableProducts;
        }

        public static void Init( String _prefix, String _nameSeparator, String _suffixSeparator ) {
            prefix = _prefix;
            nameSeparator = _nameSeparator;
            suffixSeparator = _suffixSeparator;
        }

        public static void GetProducts() {
            List<Product> productList = new List<Product>();
            for (int i = 0; i < productNames.Length; i++) {
                Product product = new Product(productNames[i], productNames[i], productDurables[i], productPrices[i]);
                productList.Add(product);
            }
            productListReceived.Invoke(null, new ProductListReceivedArgs(productList));
        }

        public static void GetRestoreProducts() {
            List<Product> productList = new List<Product>();
            foreach (int index in restorableProducts) {
                Product product = new Product(productNames[index], productNames[index], productDurables[index], productPrices[index]);
                productList.Add(product);
            }
            restoreProductsReceived.Invoke(null, new RestoreProductsReceivedArgs(productList));
        }

        public static void PurchaseProduct( String productId ) {
            if (new Random().NextDouble() > 0.1) {
                purchaseSuccesful.Invoke(null, new PurchaseSuccesfulArgs("Randomly succesfull"));
                return;
            }
            purchaseFailed.Invoke(null, new PurchaseFailedArgs("Randomly failed"));
        }

        //-------------------------------------------------------------------
        public class Product {
            public Product(string name, string id, bool durable, string price) {
                Name = name;
                Id = id;
                Durable = durable;
                Price = price;
            }

            public string Name { get; private set; }
            public string Id { get; private set; }
            public bool Durable { get; private set; }
            public string Price { get; private set; }
        }
        //-------------------------------------------------------------------
        public class ProductListReceivedArgs : EventArgs {
            public ProductListReceivedArgs(List<Product> productList) { ProductList = productList; }

            public List<Product> ProductList { get; private set; }
        }
        //-------------------------------------------------------------------
        public class RestoreProductsReceivedArgs : EventArgs {
            public RestoreProductsReceivedArgs(List<Product> productList) { ProductList = productList; }

            public List<Product> ProductList { get; private set; }
        }
        //-------------------------------------------------------------------
        public class PurchaseSuccesfulArgs : EventArgs {
            public PurchaseSuccesfulArgs(string receipt) { Receipt = receipt; }

            public string Receipt { get; private set; }
        }
        //-------------------------------------------------------------------
        public class PurchaseFailedArgs : EventArgs {
            public PurchaseFailedArgs(string errorText) { ErrorText = errorText; }

            public string ErrorText { get; private set; }
        }
        //===================================================================
    }
}
