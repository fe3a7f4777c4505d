/*
 * Loads items from the base list and, when all four second-list settings are filled in, then from
 * a second list view, and raises GetItemsCompleted with both result sets. The second request
 * starts only inside the first client's completion handler, so the two calls run one after the
 * other. If any setting is empty, an empty Items element is passed as the second result instead.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace VALLEMEX.WebParts.Common
{
	public abstract class CombinedDataWebPartControl : DataWebPartControl
	{
		protected readonly string _webUrl2;
		protected readonly string _list2;
		protected readonly string _listView2;
		protected readonly string _idField2;		

		protected readonly SharepointClient _client2;

		public CombinedDataWebPartControl(string webPartName, IDictionary<string, string> properties)
			: base(webPartName, properties)
		{
			// The indexer is used, so each of these keys must be present in properties even when
			// its value is empty.
			_webUrl2 = properties["webUrl2"];
			_list2 = properties["list2"];
			_listView2 = properties["listView2"];
			_idField2 = properties["idField2"];			
			
			if (!string.IsNullOrEmpty(_webUrl2) && !string.IsNullOrEmpty(_list2) && !string.IsNullOrEmpty(_listView2) && !string.IsNullOrEmpty(_idField2))
			{
				XElement clientResultItems = new XElement("Items");
				_client2 = new SharepointClient(_webUrl2);
				// clientResultItems holds the first result until the second client completes,
				// where it is paired with the second result.
				this._client.GetListItemsCompleted += delegate(XElement clientResultSet){
					clientResultItems = clientResultSet;
					this._client2.BeginGetListViewItems(this._list2, this._listView2);
				};
				this._client2.GetListItemsCompleted += delegate(XElement client2ResultItems)
				{
					if (this.GetItemsCompleted != null)
						this.GetItemsCompleted(clientResultItems, client2ResultItems);
				};
			}
			else
			{
				_client.GetListItemsCompleted += delegate(XElement clientResultSet)
				{
					XElement client2ResultEmptyResult = new XElement("Items");
					if (this.GetItemsCompleted != null)
						this.GetItemsCompleted(clientResultSet, client2ResultEmptyResult);
				};
			}
		}

		protected event Action<XElement, XElement> GetItemsCompleted;

		/// <summary>
		/// Starts only the first request; the chained handlers deliver the combined result through
		/// GetItemsCompleted.
		/// </summary>
		protected void BeginGetItems()
		{
			this._client.BeginGetListViewItems(this._list, this._listView);
		}

		
	}
}
