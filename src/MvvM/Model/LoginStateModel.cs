/*
 * Shape of the login service's JSON reply; both login controls treat a result of 200 as success.
 */
namespace MouseComboDevice360King.MvvM.Model
{

    public class LoginStateModel
    {
        public object code { get; set; }
        public int isreg { get; set; }
        public object expiretime { get; set; }
        public long result { get; set; }
    }
}
