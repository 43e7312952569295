namespace AccountingProject.View
{
    /// <summary>
    /// Names the pages compare with text: the message box's mode and a sale's payment method.
    /// </summary>
    public static class Enums
    {
        public enum MessageMode
        {
            info,
            warning
        }

        public static class C1Sales
        {
            public enum slspaymethod
            {
                Çek
            }
        }
    }
}
