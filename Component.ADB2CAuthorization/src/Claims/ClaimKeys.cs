namespace Component.ADB2CAuthorization.Claims
{
    /// <summary>
    /// The names of the user's id, email and first name in the access token.
    /// </summary>
    public class ClaimKeys : IClaimKeys
    {
        public ClaimKeys(string useridKey, string emailIdKey, string userFirstNameKey)
        {
            UseridKey = useridKey;
            EmailIdKey = emailIdKey;
            UserFirstNameKey = userFirstNameKey;
        }

        public string UseridKey { get; }

        public string EmailIdKey { get; }

        public string UserFirstNameKey { get; }
    }
}
