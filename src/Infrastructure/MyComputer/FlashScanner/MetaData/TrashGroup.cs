namespace Alvario.Infrastructure.MyComputer.FlashScanner.MetaData
{
    /// <summary>
    /// A category of junk; a root category has no parent.
    /// </summary>
    public class TrashGroup : TrashItem
    {
        public TrashGroup Parent { get; set; }
    }
}
