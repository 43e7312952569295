/*
 * Passes user details between callers and an injected repository. On read, a Country value longer
 * than two characters is replaced by the result of LegacyConversions before it is returned. Save
 * and create forward their arguments unchanged.
 */
using System;
using SelectBusiness.Abstract;
using SelectBusiness.Concrete;
using SelectBusiness.ViewModels;

namespace SelectBusiness.Concrete
{
    public class UserManager : IUserManager
    {
        private IUserRepository _userRepository;

        public UserManager(IUserRepository userRepository)
        {
            _userRepository = userRepository;
        }

        public UserDetailsViewModel GetUserDetails(Guid userId)
        {
            UserDetailsViewModel vm = _userRepository.GetUserDetails(userId);

            // A null Country, or one of two characters or fewer, is returned as stored. Any longer
            // value, for example a full name, goes through
            // GetTwoLetterISOCountryCodeFromEnglishName, and the result overwrites it on the
            // returned view model.
            if (vm.Country != null && vm.Country.Length > 2)
            {
                vm.Country = LegacyConversions.GetTwoLetterISOCountryCodeFromEnglishName(vm.Country);
            }

            return vm;
        }

        public void SaveUserDetails(UserDetailsViewModel userDetails, Guid userId)
        {
            _userRepository.SaveUserDetails(userDetails, userId);
        }

        public void CreateUserDetails(UserDetailsViewModel userDetails, Guid userId)
        {
            _userRepository.CreateUserDetails(userDetails, userId);
        }
    }
}
