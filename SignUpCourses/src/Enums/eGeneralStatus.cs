/*
 * Status codes for account operations; Default is zero, the value of any unset field.
 */
namespace SignUpCourses.Enums
{
  public enum eGeneralStatus
  {
    Default = 0,
    Success = 1,
    UserNameExists = 2,
    EmailExists = 3,
    PhoneNumberExists = 4,
    Error = 5,
    IncorrectPassword = 6,
    UserNotExists = 7,
    EmailVerify = 8,
  }
}
