/*
 * Base class for scan result nodes that carry an item count and a byte size. Derived containers
 * keep their own totals by adding or subtracting a child's current values when the child is
 * attached or detached.
 */
using System;
using Alvario.Infrastructure.MyComputer.FlashScanner.MetaData;

namespace Alvario.Modules.MyComputer.Core.ResultModels
{
	public abstract class ScannerResultItem : TrashItem
	{
		protected ScannerResultItem()
		{
		}

		public long Count { get; protected set; }

		public long Size { get; protected set; }

		/// <summary>
		/// Values are copied at call time, so later changes to the child do not reach this node;
		/// null throws ArgumentException rather than ArgumentNullException.
		/// </summary>
		protected void AddScannerResultItem(ScannerResultItem scannerResultItem)
		{
			if (scannerResultItem == null)
				throw new ArgumentException(nameof(scannerResultItem) + " был равен нулю.", nameof(scannerResultItem));

			this.Count += scannerResultItem.Count;
			this.Size += scannerResultItem.Size;
		}

		protected void RemoveScannerResultItem(ScannerResultItem scannerResultItem)
		{
			if (scannerResultItem == null)
				throw new ArgumentException(nameof(scannerResultItem) + " был равен нулю.", nameof(scannerResultItem));

			this.Count -= scannerResultItem.Count;
			this.Size -= scannerResultItem.Size;
		}
	}
}
