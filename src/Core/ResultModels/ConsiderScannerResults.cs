/*
 * Running totals from a preliminary scan; AddData adds another instance's path count and time
 * units into this one.
 */
namespace Alvario.Modules.MyComputer.Core.ResultModels
{
	public class ConsiderScannerResults
	{
		public ConsiderScannerResults()
		{
			
		}

		public long NumberOfPaths { get; set; }

		public long UnitsOfTime { get; set; }

		public void AddData(ConsiderScannerResults results)
		{
			this.NumberOfPaths += results.NumberOfPaths;
			this.UnitsOfTime += results.UnitsOfTime;
		}
	}
}
