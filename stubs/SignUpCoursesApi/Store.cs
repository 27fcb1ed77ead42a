// The replacement API's data, held in memory and seeded from seed.json.
using System.Text.Json;
using System.Text.Json.Nodes;

class Store
{
    readonly object _Lock = new object();

    public Store(JsonNode seed, JsonSerializerOptions options)
    {
        Categories = seed["Categories"].Deserialize<List<Category>>(options);
        MaterialTypes = seed["MaterialTypes"].Deserialize<List<MaterialType>>(options);
        Courses = seed["Courses"].AsArray().Select(node =>
        {
            var course = node.Deserialize<Course>(options);
            course.Created_On = DateTime.Today.AddDays(-(int)node["Days_Ago"]).AddHours(9);
            return course;
        }).ToList();
    }

    public List<Account> Accounts { get; } = new List<Account>();
    public List<Category> Categories { get; }
    public List<MaterialType> MaterialTypes { get; }
    public List<Course> Courses { get; }
    public HashSet<(int User_ID, int Category_ID)> Interests { get; } = new HashSet<(int, int)>();
    public List<Pocket> Pockets { get; } = new List<Pocket>();

    public T Locked<T>(Func<T> action)
    {
        lock (_Lock)
            return action();
    }

    public Account Account(int userId) => Accounts.FirstOrDefault(a => a.User_ID == userId);
    public Category Category(int categoryId) => Categories.FirstOrDefault(c => c.Category_Id == categoryId);
    public MaterialType MaterialType(int materialTypeId) => MaterialTypes.FirstOrDefault(m => m.Material_Type_ID == materialTypeId);

    // A course as the app reads it, with the titles of its category and material type.
    public Course Describe(Course course)
    {
        if (course == null)
            return null;
        var copy = course.MemberwiseCopy();
        var category = Category(course.Category_ID);
        copy.Category_Title = category?.Category_Title;
        copy.Category_Icon = category?.Image_URL;
        copy.Material_Type_Title = MaterialType(course.Material_Type_ID)?.Material_Type_Title;
        return copy;
    }
}

class Account
{
    public int User_ID { get; set; }
    public string User_Name { get; set; }
    public string First_Name { get; set; }
    public string Last_Name { get; set; }
    public string Email { get; set; }
    public string Gender { get; set; }
    public string Mobile_Number { get; set; }
    public string Password { get; set; }
    public bool Has_Facebook { get; set; }
    public string GCMToken { get; set; }
    public string GCM_Instance_Id { get; set; }

    public AccountInfo Info(int status) => new AccountInfo
    {
        User_ID = User_ID, Email = Email, Username = User_Name, Firstname = First_Name, Lastname = Last_Name,
        Gender = Gender, Mobile_Number = Mobile_Number, Status = status
    };
}

class AccountInfo
{
    public int User_ID { get; set; }
    public string Email { get; set; }
    public string Username { get; set; }
    public string Firstname { get; set; }
    public string Lastname { get; set; }
    public int Status { get; set; }
    public string Gender { get; set; }
    public string Mobile_Number { get; set; }
}

class Login
{
    public string Username { get; set; }
    public string Password { get; set; }
}

class ChangePassword
{
    public int User_Id { get; set; }
    public string CurrentPassword { get; set; }
    public string NewPassword { get; set; }
}

class UpdateGCM
{
    public int User_ID { get; set; }
    public string GCMToken { get; set; }
    public string GCM_Instance_Id { get; set; }
}

class Category
{
    public int Category_Id { get; set; }
    public string Category_Title { get; set; }
    public string Image_URL { get; set; }
}

class MaterialType
{
    public int Material_Type_ID { get; set; }
    public string Material_Type_Title { get; set; }
}

class Course
{
    public int Course_ID { get; set; }
    public string Course_Title { get; set; }
    public string Course_Link { get; set; }
    public int Material_Type_ID { get; set; }
    public string Material_Type_Title { get; set; }
    public int Category_ID { get; set; }
    public string Category_Title { get; set; }
    public string Category_Icon { get; set; }
    public int? User_ID { get; set; }
    public bool? Is_Approved { get; set; }
    public DateTime? Created_On { get; set; }
    public string Picture { get; set; }
    public string Description { get; set; }

    public Course MemberwiseCopy() => (Course)MemberwiseClone();
}

class Interest
{
    public int User_ID { get; set; }
    public int Category_ID { get; set; }
    public string Category_Title { get; set; }
    public string Category_Icon { get; set; }
    public bool Is_Interested { get; set; }
}

class Pocket
{
    public int User_ID { get; set; }
    public int Course_ID { get; set; }
    public string Course_Title { get; set; }
    public string Material_Type_Title { get; set; }
    public string Category_Title { get; set; }
    public string Category_Icon { get; set; }
    public string Picture { get; set; }
    public DateTime? Created_On { get; set; }
    public bool Is_Pocket { get; set; }
}
