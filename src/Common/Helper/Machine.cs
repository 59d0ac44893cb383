using System;

namespace Alvario.Common.Helper
{
    public class Machine
    {
        /// <summary>
        /// The one instance; the private constructor keeps any other from being made.
        /// </summary>
        private static readonly Machine Instance = new Machine();

        private Machine()
        {
        }

        public static Machine GetInstance()
        {
            return Instance;
        }

        /// <summary>
        /// The current user as domain\user.
        /// </summary>
        public string GetDomainUsername()
        {
            // The domain and user names are joined by a single backslash.
            return Environment.UserDomainName + "\\" + Environment.UserName;
        }
    }
}
