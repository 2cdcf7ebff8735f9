/*
 * Catalogue of in-app product data, built once in the constructor. It offers lookups by product
 * enum and by store id, and lists of the active products and their ids.
 */
using System.Collections.Generic;
using System.Linq;

namespace Store
{
	public sealed class InAppDictionary : AbstractFactory<AbstractProductData, InAppProduct>
	{
		private List<AbstractProductData> _data = new List<AbstractProductData>();

		public InAppDictionary()
		{
			Filling();
		}

		protected override void Filling()
		{
			_data = new List<AbstractProductData>()
			{
				new NonConcumableProductData(InAppProduct.FullVersion, 
					"com.torravo.kid.e.cats.coloring.book.painting.drawing.kids.boys.girls.full", 
					true, "5", "$", () => { })
		};
		}

		public override AbstractProductData GetObject(InAppProduct inApp)
		{
			// Returns null when no entry matches, and the first match in list order when several
			// do.
			return _data.FirstOrDefault(a => a.InApp == inApp);

		}

		public AbstractProductData GetDataByInAppId(string inAppId)
		{
			return _data.FirstOrDefault(a => a.InAppId == inAppId);
		}

		public List<AbstractProductData> GetInAppsList()
		{
			// Keeps only entries whose IsActive is set, in list order.
			return _data.Where(a => a.IsActive).ToList();
		}

		public string[] GetProductIdArray()
		{
			var inAppIds = new List<string>();
			// Collects the store ids of the active entries in list order, as GetInAppsList selects
			// them.
			_data.Where(a => a.IsActive).ToList().ForEach(a => { inAppIds.Add(a.InAppId); });
			return inAppIds.ToArray();
		}
	}
}
