/*
 * Holds one set of mail-sending settings: a server name, an SSL switch, a header text, a sender
 * address and a password. They are plain get/set properties with no checks, so unset strings read
 * as null and Mail_EnableSsl reads as false.
 */
namespace AccountingProject.Entity
{
    public class C1CompanyMail
    {
        private int id;
        private string mailSmtpClient;
        private bool mailEnableSsl;
        private string mailHeader;
        private string mailAdress;
        /// <summary>
        /// The password is kept and returned exactly as assigned.
        /// </summary>
        private string pwd;

        public int ID
        {
            get => id;
            set => id = value;
        }

        public string Mail_SmtpClient
        {
            get => mailSmtpClient;
            set => mailSmtpClient = value;
        }

        public bool Mail_EnableSsl
        {
            get => mailEnableSsl;
            set => mailEnableSsl = value;
        }

        public string Mail_Header
        {
            get => mailHeader;
            set => mailHeader = value;
        }

        public string Mail_Adress
        {
            get => mailAdress;
            set => mailAdress = value;
        }

        public string Pwd
        {
            get => pwd;
            set => pwd = value;
        }
    }
}
