/*
 * Shows, replaces and removes one company logo, whose file lives in /images/companyLogo and whose
 * file name is kept in the sLogo column of bscDataThisCompanyInfo. The first load reads the stored
 * name and points Image1 at it. The upload handler saves the posted image, shows it and writes its
 * name to the table. The delete handler removes the named file and clears the column. Errors and
 * results are reported by writing a JavaScript alert into the response.
 */
using System;
using System.Data;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.IO;
using System.Drawing.Imaging;

public class BRADELOR_BaseData_ThisCompanyLogo : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    protected System.Web.UI.WebControls.Image Image1;
    protected FileUpload FileUpload1;
    protected Button Button1;
    protected Button Button5;
    protected HtmlForm form1;

    protected void Page_Load(object sender, EventArgs e)
    {
        // Only the first request reads the database; on postbacks the button handlers set Image1
        // themselves.
        if (!this.IsPostBack)
        {
            sysBaseDAL.common.sqlHelper sqlHelperSysBase = new sysBaseDAL.common.sqlHelper(System.Configuration.ConfigurationManager.ConnectionStrings["SysBase"].ConnectionString);
            try
            {
                // With no ORDER BY, top 1 returns whichever row the server yields first; an empty
                // table or an empty name leaves Image1 without a URL.
                DataTable dt = sqlHelperSysBase.getTableData("select top 1 sLogo from bscDataThisCompanyInfo");
                if (dt.Rows.Count > 0)
                {
                    string Logo = dt.Rows[0]["sLogo"].ToString();
                    if (Logo != "")
                    {
                        this.Image1.ImageUrl = "/images/companyLogo/" + Logo;
                    }
                }
            }
            catch { }
        }
    }
    protected void Button1_Click(object sender, EventArgs e)
    {
        string FileControlName = "";
        string ImageControlName = "";
        string FieldName = "";

        FileControlName = "FileUpload1";
        ImageControlName = "Image1";
        FieldName = "sLogo";

        // The control IDs are fixed, so FindControl returns the same controls as the FileUpload1
        // and Image1 fields.
        object ccb = this.Page.FindControl(FileControlName);
        if (ccb != null)
        {
            FileUpload cb = ccb as FileUpload;
            if (cb.HasFile)
            {
                string contentType = cb.PostedFile.ContentType.ToLower();
                // GetFileName drops any client-side folder, e.g. "C:\pics\logo.png" gives
                // "logo.png".
                string sFileName = Path.GetFileName(cb.FileName);
                // Both tests must pass: the client-declared content type must contain "image", and
                // the extension must match an installed image decoder.
                if (contentType.Contains("image") && IsImageFileName(sFileName))
                {
                    string path = Server.MapPath("/images/companyLogo");
                    if (!Directory.Exists(path))
                    {
                        Directory.CreateDirectory(path);
                    }
                    try
                    {
                        // A file of the same name is overwritten, and a previous logo with a
                        // different name stays on disk.
                        cb.SaveAs(path + "//" + sFileName);

                        object ccImage = this.Page.FindControl(ImageControlName);
                        if (ccImage != null)
                        {
                            System.Web.UI.WebControls.Image cccImage = ccImage as System.Web.UI.WebControls.Image;
                            cccImage.ImageUrl = "/images/companyLogo/" + sFileName;
                        }

                        sysBaseDAL.common.sqlHelper sqlHelperSysBase = new sysBaseDAL.common.sqlHelper(System.Configuration.ConfigurationManager.ConnectionStrings["SysBase"].ConnectionString);
                        // Quotes are doubled to fit an SQL string literal, and with no WHERE
                        // clause every row of the table gets the new name.
                        string sqlText = "update bscDataThisCompanyInfo set " + FieldName + "='" + sFileName.Replace("'", "''") + "'";
                        sqlHelperSysBase.commExec(sqlText);
                    }
                    catch (Exception ex)
                    {
                        // Line breaks are escaped so that the message stays inside the one-line
                        // JavaScript string literal.
                        Response.Write("<script>alert(\"" + ex.Message.Replace("\r\n", "\\r\\n").Replace("\n", "\\n") + "\")</script>");       
                    }
                }
                else
                {
                    Response.Write("<script>alert('文件格式不正确！')</script>");
                    return;
                }
            }
            else
            {
                Response.Write("<script>alert('你还没有选择文件');</script>");
            }
        }
    }
    /// <summary>
    /// Decoder extension lists look like "*.BMP;*.DIB"; each entry is trimmed and stripped of '*'
    /// to give ".BMP", which then matches ".bmp" without regard to case. A name with no extension
    /// returns false.
    /// </summary>
    private static bool IsImageFileName(string fileName)
    {
        string ext = Path.GetExtension(fileName);
        if (string.IsNullOrEmpty(ext))
        {
            return false;
        }
        foreach (ImageCodecInfo codec in ImageCodecInfo.GetImageDecoders())
        {
            foreach (string pattern in codec.FilenameExtension.Split(';'))
            {
                if (string.Equals(pattern.Trim().TrimStart('*'), ext, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
        }
        return false;
    }
    protected void Button5_Click(object sender, EventArgs e)
    {
        string ImageControlName = "Image1";
        string FieldName = "sLogo";


        sysBaseDAL.common.sqlHelper sqlHelperSysBase = new sysBaseDAL.common.sqlHelper(System.Configuration.ConfigurationManager.ConnectionStrings["SysBase"].ConnectionString);
        try
        {
            string sqlText = "select top 1 " + FieldName + " from bscDataThisCompanyInfo";
            DataTable dt = sqlHelperSysBase.getTableData(sqlText);
            string pathName = "";
            if (dt.Rows.Count > 0)
            {
                // Column 0 is the single selected column, sLogo.
                pathName = dt.Rows[0][0].ToString();
            }
            if (pathName != "")
            {
                string path = Server.MapPath("/images/companyLogo");
                // A file that is already gone is skipped, and the column is still cleared.
                if (File.Exists(path + "//" + pathName))
                {
                    File.Delete(path + "//" + pathName);
                }
                sqlText = "update bscDataThisCompanyInfo set " + FieldName + "=''";
                sqlHelperSysBase.commExec(sqlText);

                object ccImage = this.Page.FindControl(ImageControlName);
                if (ccImage != null)
                {
                    System.Web.UI.WebControls.Image cccImage = ccImage as System.Web.UI.WebControls.Image;
                    // An empty URL leaves Image1 with no picture.
                    cccImage.ImageUrl = "";
                }

                Response.Write("<script>alert(\"删除成功！\")</script>");
            }
            else
            {
                Response.Write("<script>alert(\"不存在图片！\")</script>");
            }
        }
        catch (Exception ex)
        {
            Response.Write("<script>alert(\"" + ex.Message.Replace("\r\n", "\\r\\n").Replace("\n", "\\n") + "\")</script>");
        }

    }
}
