/*
 * Groups a user id with a GCM token and a GCM instance id in one object.
 */
using Newtonsoft.Json;

namespace SignUpCourses.Models.Account
{
    public class UpdateGCMModel
    {
        // Props
        public int User_ID { get; set; }
        public string GCMToken { get; set; }
        public string GCM_Instance_Id { get; set; }
    }
}
