/*
 * Holds fixed Vietnamese messages shown to users for sign-in, and for creating, editing or looking
 * up users, roles, functions and extended roles. Each is a const, so its value is copied into
 * every calling assembly, and those assemblies must be rebuilt to see an edit.
 */
namespace M.Common.Constants
{
    public class UserMessage
    {
        /// <summary>
        /// Shown when a feature is used without signing in.
        /// </summary>
        public const string USER_NOT_AUTHORIZE = "Vui lòng đăng nhập để thực hiện chức năng này";
        public const string REQUIRED_USER_LOGINNAME = "Nhập tên đăng nhập";
        public const string REQUIRED_USER_PASSWORD = "Nhập mật khẩu";
        public const string WRONG_LOGIN_USER_INFO = "Tên đăng nhập hoặc mật khẩu không đúng";
        public const string USER_NOT_FOUND = "Thông tin người dùng không đúng";
        public const string CREATE_USER_SUCCESS = "Đã tạo người dùng thành công";
        public const string EDIT_USER_SUCCESS = "Đã cập nhật thông tin người dùng thành công";
        public const string ROLE_NOT_FOUND = "Thông tin vai trò không đúng";
        public const string CREATE_ROLE_SUCCESS = "Đã tạo vai trò thành công";
        public const string EDIT_ROLE_SUCCESS = "Đã cập nhật thông tin vai trò thành công";
        /// <summary>
        /// For a parent function reference that matches no record, distinct from the plain
        /// function-not-found message below.
        /// </summary>
        public const string PARENT_FUNC_NOT_FOUND = "Thông tin chức năng cha không đúng";
        public const string FUNC_NOT_FOUND = "Thông tin chức năng không đúng";
        public const string CREATE_FUNC_SUCCESS = "Đã tạo chức năng thành công";
        public const string EDIT_FUNC_SUCCESS = "Đã cập nhật thông tin chức năng thành công";
        public const string CREATE_EXT_ROLE_SUCCESS = "Đã tạo vai trò mở rộng thành công";
        public const string ADD_EXT_FUNC_SUCCESS = "Đã thêm chức năng mở rộng thành công";
        public const string EDIT_EXT_ROLE_SUCCESS = "Đã cập nhật thông tin vai trò mở rộng thành công";
        /// <summary>
        /// Says that a role name already exists.
        /// </summary>
        public const string EXITS_EXT_ROLE = "Tên vai trò đã tồn tại";
    }
}
