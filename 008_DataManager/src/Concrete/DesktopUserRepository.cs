using System;
using SelectBusiness.Abstract;
using SelectBusiness.ViewModels;

namespace DataManager.Concrete
{
    /// <summary>
    /// The desktop has one local user, whatever the id asked for, kept in a file of its own and
    /// held in memory once read. The first call creates it.
    /// </summary>
    public class DesktopUserRepository : IUserRepository
    {
        private const string FileName = "user.dat";

        private UserDetailsViewModel _user;

        public UserDetailsViewModel GetUserDetails(Guid userId)
        {
            if (_user == null)
            {
                _user = DesktopDataFile.Read<UserDetailsViewModel>(FileName, null);
                if (_user == null)
                {
                    SaveUserDetails(new UserDetailsViewModel(), userId);
                }
            }
            return _user;
        }

        public void SaveUserDetails(UserDetailsViewModel userDetails, Guid userId)
        {
            _user = userDetails;
            DesktopDataFile.Write(FileName, userDetails);
        }

        public void CreateUserDetails(UserDetailsViewModel userDetails, Guid userId)
        {
            SaveUserDetails(userDetails, userId);
        }
    }
}
