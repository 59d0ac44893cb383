namespace Alvario.Infrastructure.UserSettings
{
    /// <summary>
    /// The program's user settings; the program hands them in.
    /// </summary>
    public interface IUserSettings
    {
        LanguageList LanguageSettings { get; }

        void Save(bool isForce);
    }
}
