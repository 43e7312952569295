/*
 * Reads, saves and creates user details keyed by a user Guid. It declares the same three members
 * as IUserRepository.
 */
using System;
using SelectBusiness.ViewModels;

namespace SelectBusiness.Abstract
{
   public interface IUserManager
   {
      UserDetailsViewModel GetUserDetails(Guid userId);

      void SaveUserDetails(UserDetailsViewModel userDetails, Guid userId);

      void CreateUserDetails(UserDetailsViewModel userDetails, Guid userId);
   }
}
