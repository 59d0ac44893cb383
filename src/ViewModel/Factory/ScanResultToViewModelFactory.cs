/*
 * Turns a scanner result tree into a list of view models for display. CreateTrashItemViewModels
 * walks the top-level groups. CreteTrashGroupViewModel recurses through nested groups and attaches
 * data-source view models. Each data source gets one view model per path remain through
 * SetPathTrashViewModels. Null groups and null data sources are skipped, but a null list of path
 * results throws.
 */
using System.Collections.Generic;
using System.Linq;
using Alvario.Modules.MyComputer.Core.ResultModels;
using Alvario.Modules.MyComputer.ViewModel.TrashItem;

namespace Alvario.Modules.MyComputer.ViewModel.Factory
{
	public class ScanResultToViewModelFactory
	{
		public ScanResultToViewModelFactory() { }
		/// <summary>
		/// Builds a new list holding only the non-null group view models, in scanner order, so an
		/// empty group list gives an empty result.
		/// </summary>
		public IEnumerable<TrashItemViewModel> CreateTrashItemViewModels(ScannerResult scannerResult)
		{
			var result = new List<TrashItemViewModel>();
			foreach (var trashGroupScannerResult in scannerResult.TrashGroupScannerResults)
			{
				var trashGroupScannerResultViewModel = this.CreteTrashGroupViewModel(trashGroupScannerResult);
				if (trashGroupScannerResultViewModel != null)
				{
					result.Add(trashGroupScannerResultViewModel);
				}
			}
			return result;
		}
		/// <summary>
		/// Works depth-first: child groups are built and added before this group's own data
		/// sources, so sub-groups come first in insertion order.
		/// </summary>
		private TrashGroupScannerResultViewModel CreteTrashGroupViewModel(TrashGroupScannerResult trashGroupScannerResult)
		{
			if (trashGroupScannerResult == null)
			{
				return null;
			}
			var trashGroupScannerResultViewModel = new TrashGroupScannerResultViewModel(trashGroupScannerResult);
			foreach (var subTrashGroupScannerResult in trashGroupScannerResult.TrashGroupScannerResults)
			{
				var subTrashGroupScannerResultViewModel = this.CreteTrashGroupViewModel(subTrashGroupScannerResult);
				if (subTrashGroupScannerResultViewModel != null)
				{
					trashGroupScannerResultViewModel.AddTrashGroupScannerResultViewModel(subTrashGroupScannerResultViewModel, false);
				}
			}
			foreach (var trashDataSourceScannerItem in trashGroupScannerResult.TrashDataSourceScannerResults)
			{
				var trashDataSourceScannerResultViewModel = this.CreateTrashDataSourceViewModel(trashDataSourceScannerItem);
				if (trashDataSourceScannerResultViewModel != null)
				{
					trashGroupScannerResultViewModel.AddTrashDataSourceScannerResultViewModel(trashDataSourceScannerResultViewModel, false);
				}
			}
			return trashGroupScannerResultViewModel;
		}
		private TrashDataSourceScannerResultViewModel CreateTrashDataSourceViewModel(TrashDataSourceScannerResult trashDataSourceScannerResult)
		{
			if (trashDataSourceScannerResult == null)
			{
				return null;
			}
			var trashDataSourceScannerResultViewModel = new TrashDataSourceScannerResultViewModel(trashDataSourceScannerResult);
			// The helper hands back the same instance it was given, so this reassignment keeps the
			// reference unchanged.
			trashDataSourceScannerResultViewModel = this.SetPathTrashViewModels(trashDataSourceScannerResultViewModel, trashDataSourceScannerResult.TrashPathScannerResults);
			return trashDataSourceScannerResultViewModel;
		}
		private TrashDataSourceScannerResultViewModel SetPathTrashViewModels(TrashDataSourceScannerResultViewModel trashDataSourceScannerResultViewModel, IList<TrashPathScannerResult> trashPathScannerResults)
		{
			if (trashPathScannerResults == null)
			{
				throw new System.ArgumentNullException(nameof(trashPathScannerResults));
			}
			// All() is true for an empty list, so with no path results the first branch runs and
			// nothing is added.
			var allShown = trashPathScannerResults.All(item => item.TrashPath.IsShow);
			// Flattens the remains of every path into one list; for example, two paths with 2 and
			// 3 remains give 5 remain view models.
			var trashPathRemains = trashPathScannerResults.SelectMany(trashPathScannerResult => trashPathScannerResult.TrashPathRemains).ToList();
			// The branches differ only in the flag passed to AddTrashPathViewModel and in whether
			// a navigation rule may be copied.
			if (allShown)
			{
				foreach (var trashPathRemain in trashPathRemains)
				{
					var trashPathRemainViewModel = new TrashPathRemainViewModel(trashPathRemain);
					trashDataSourceScannerResultViewModel.AddTrashPathViewModel(trashPathRemainViewModel, false);
				}
			}
			else
			{
				foreach (var trashPathRemainViewModel in trashPathRemains.Select(trashPathRemain => new TrashPathRemainViewModel(trashPathRemain)))
				{
					trashDataSourceScannerResultViewModel.AddTrashPathViewModel(trashPathRemainViewModel, true);
				}
				// The rule is copied only when there is exactly one remain, its rule is non-null
				// and CanGoToSource is true; with two remains no rule is set, even if both could
				// navigate.
				if (trashPathRemains.Count == 1)
				{
					if (trashPathRemains.First().GoToSourceNavigationRule != null)
					{
						if (trashPathRemains.First().GoToSourceNavigationRule.CanGoToSource)
						{
							trashDataSourceScannerResultViewModel.GoToSourceNavigationRule = trashPathRemains.First().GoToSourceNavigationRule;
						}
					}
				}
			}
			return trashDataSourceScannerResultViewModel;
		}
	}
}
