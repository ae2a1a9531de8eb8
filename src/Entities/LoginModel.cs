/*
 * Static user name, password and remember-me flag, shared by the whole process, carrying required,
 * password-type and display-name attributes for a login form.
 */
using System.ComponentModel.DataAnnotations;

namespace DALSARIO.Entities
{
    public static class LoginModel
    {  
             
        [Required]
        [Display(Name = "사용자 이름")]
        public static string UserName { get; set; }

        [Required]
        [DataType(DataType.Password)]
        [Display(Name = "암호")]
        public static string Password { get; set; }

        [Display(Name = "사용자 이름 및 암호 저장")]
        public static bool RememberMe { get; set; }
    }
}
