using System;
using SelectBusiness.Abstract;
using SelectBusiness.ViewModels;

namespace DataManager.Concrete
{
    /// <summary>
    /// The desktop has one local user, whatever the id asked for, kept in a file of its own. The
    /// first call creates it.
    /// </summary>
    public class DesktopUserRepository : IUserRepository
    {
        private const string FileName = "user.dat";

        public UserDetailsViewModel GetUserDetails(Guid userId)
        {
            UserDetailsViewModel user = DesktopDataFile.Read<UserDetailsViewModel>(FileName, null);
            if (user == null)
            {
                user = new UserDetailsViewModel();
                DesktopDataFile.Write(FileName, user);
            }
            return user;
        }

        public void SaveUserDetails(UserDetailsViewModel userDetails, Guid userId)
        {
            DesktopDataFile.Write(FileName, userDetails);
        }

        public void CreateUserDetails(UserDetailsViewModel userDetails, Guid userId)
        {
            SaveUserDetails(userDetails, userId);
        }
    }
}
