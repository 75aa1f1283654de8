/*
 * Lets a logged-in user pick a keyword category from a local SQLite table, fetch each keyword's ad
 * statistics from the subway.simba report service, show them in a grid and save that grid as CSV.
 * The embedded browser must log in first: btnLogin_Click takes its cookie and a token, and only
 * then enables the start button. picStart_Click builds the keyword list and passes it to a
 * background thread through the dtWords, type and isPc fields, together with the chosen period and
 * the PC or wireless choice. GetData requests each keyword through getHtmlData and parses the
 * reply by string splitting. It formats values with ConverToPrc and sends rows and status text
 * back to the UI thread with Invoke. btnGetnLm_Click rebuilds the words table from an Excel
 * workbook.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Threading;
using System.Web;
using System.Drawing;
using System.IO;
using System.Net;
using System.Data.OleDb;
using System.Data.SQLite;
using System.Data;
using System.Data.Common;
using UserClassLibrary;

namespace SelectWordsFromTrain
{
    public partial class frmSelWordsFromTrain : Paway.Windows.Forms._360Form
    {
        /// <summary>
        /// Keyword rows chosen by picStart_Click and read by the worker thread in GetData; it is
        /// replaced only while no run is active, because the start button stays disabled until the
        /// worker finishes.
        /// </summary>
        private DataTable dtWords;
        
        private string path = AppDomain.CurrentDomain.BaseDirectory + "\\DB\\db";
        private DBHelper helper = new DBHelper();
        /// <summary>
        /// Session cookie string taken from the embedded browser by btnLogin_Click and sent with
        /// the token request and every report request; it stays empty until login is confirmed.
        /// </summary>
        private string cookie = "";
        
        /// <summary>
        /// Value returned by getToken and placed in the post body of every report request.
        /// </summary>
        private string token = "";
        /// <summary>
        /// Period label copied from cbTime when a query starts; getHtmlData turns it into a date
        /// range, and any value other than the two labels it tests means yesterday.
        /// </summary>
        private string type = "昨天";
        /// <summary>
        /// True to read the PC statistics block of a reply, false to read the wireless block; set
        /// from the radio buttons each time a query starts.
        /// </summary>
        private bool isPc = true;
        /// <summary>
        /// The browser fills the form and the login button is docked above it, so the user logs in
        /// to the ad platform before anything else; script errors from the page are suppressed and
        /// the first-level category list is loaded at once.
        /// </summary>
        public frmSelWordsFromTrain()
        {
            InitializeComponent();
            weblogin.Dock = DockStyle.Fill;
            btnLogin.Dock = DockStyle.Top;
            weblogin.BringToFront();
            weblogin.Navigate("http://subway.simba.taobao.com/#!/home");
            weblogin.ScriptErrorsSuppressed = true;
            // init type
            cbTime.Text = "昨天";
            GetOneLm();
        }

        /// <summary>
        /// Switching between PC and wireless reloads the first-level list, because categories are
        /// stored separately for each type.
        /// </summary>
        private void rbWx_CheckedChanged(object sender, EventArgs e)
        {
            GetOneLm();
        }


        /// <summary>
        /// Fills cbOne with the distinct first-level names for the current type ('0' for PC, '1'
        /// for wireless) and leaves nothing selected, so the user must choose one before a query
        /// can start.
        /// </summary>
        private void GetOneLm()
        {
            string type="0";
            if (rbWx.Checked)
            {
                type = "1";
            }
            string sqlCmd = "select DISTINCT one from words where type='" + type + "'";
            DataTable dt = helper.getDataTable(sqlCmd);
            cbOne.DataSource = dt;
            cbOne.DisplayMember = "one";
            cbOne.SelectedIndex = -1;
        }
        /// <summary>
        /// Loads the distinct second-level names under the chosen first-level name for the current
        /// type. Single quotes are doubled so a name that contains one stays a valid SQL literal,
        /// and cbTwo is left with no selection.
        /// </summary>
        private void cbOne_SelectedIndexChanged(object sender, EventArgs e)
        {
            string type = "0";
            if (rbWx.Checked)
            {
                type = "1";
            }
            string sqlCmd = "select DISTINCT two from words where type='" + type+"' and one='"+cbOne.Text.Replace("'", "''")+"'";
            DataTable dt = helper.getDataTable(sqlCmd);
            cbTwo.DataSource = dt;
            cbTwo.DisplayMember = "two";
            cbTwo.SelectedIndex = -1;
        }

        /// <summary>
        /// Same pattern one level lower, but the third-level list is filtered only by the
        /// second-level name and the type, not by the first-level name.
        /// </summary>
        private void cbTwo_SelectedIndexChanged(object sender, EventArgs e)
        {
            string type = "0";
            if (rbWx.Checked)
            {
                type = "1";
            }
            string sqlCmd = "select DISTINCT three from words where type='" + type + "' and two='" + cbTwo.Text.Replace("'", "''") + "'";
            DataTable dt = helper.getDataTable(sqlCmd);
            cbThree.DataSource = dt;
            cbThree.DisplayMember = "three";
            cbThree.SelectedIndex = -1;
        }

        /// <summary>
        /// Fills the fourth level from the chosen third-level name; cbFour has no change handler,
        /// so the cascade stops here.
        /// </summary>
        private void cbThree_SelectedIndexChanged(object sender, EventArgs e)
        {
            string type = "0";
            if (rbWx.Checked)
            {
                type = "1";
            }
            string sqlCmd = "select DISTINCT four from words where type='" + type + "' and three='" + cbThree.Text.Replace("'", "''") + "'";
            DataTable dt = helper.getDataTable(sqlCmd);
            cbFour.DataSource = dt;
            cbFour.DisplayMember = "four";
            cbFour.SelectedIndex = -1;
           
        }

        /// <summary>
        /// Builds the keyword query from the chosen category and narrows it by each lower level
        /// that has a value, so choosing only the first level returns all of its keywords. For
        /// example, with the first and second levels set, the filter is one and two plus the type
        /// condition. The period and the PC/wireless choice are copied into fields before the
        /// worker starts, so changing the controls during a run does not affect it.
        /// </summary>
        private void picStart_Click(object sender, EventArgs e)
        {
            // A first-level name is required; without it nothing is queried.
            if (string.IsNullOrEmpty(cbOne.Text))
            {
                MessageBox.Show("请先选择类目！");
                cbOne.Focus();
                return;
            }
            string sqlCmd = "select word from words where  one='" + cbOne.Text.Replace("'", "''") + "'";
            if (!string.IsNullOrEmpty(cbTwo.Text))
            {
                sqlCmd = sqlCmd + " and two='" + cbTwo.Text.Replace("'", "''") + "'";
            }
            if (!string.IsNullOrEmpty(cbThree.Text))
            {
                sqlCmd = sqlCmd + " and three='" + cbThree.Text.Replace("'", "''") + "'";
            }
            if (!string.IsNullOrEmpty(cbFour.Text))
            {
                sqlCmd = sqlCmd + " and four='" + cbFour.Text.Replace("'", "''") + "'";
            }
            // rbPC selects type '0' and wireless selects '1', the same codes btnGetnLm_Click
            // writes when it fills the table.
            if (rbPC.Checked)
            {
                sqlCmd = sqlCmd + " and type='0'";

            }
            else
            {
                sqlCmd = sqlCmd + "and type='1'";
            }
            dtWords = helper.getDataTable(sqlCmd);
            // A null or empty result stops here with a message and leaves the start button
            // enabled.
            if (dtWords==null || dtWords.Rows.Count==0)
            {
                MessageBox.Show("该类目下没有关键词！");
                return;
            }
            // cbTime is a drop-down list whose default is set in the constructor; if its text were
            // empty, type would keep its previous value.
            if (!string.IsNullOrEmpty(cbTime.Text))
            {
                type = cbTime.Text;
            }
            if (rbWx.Checked)
            {
                isPc = false;
            }
            else
            {
                isPc = true;
            }
            // Rows are cleared before the worker starts, and 查询 stays disabled until the worker ends,
            // so results from an earlier run never mix with new ones.
            dgvWords.Rows.Clear();
            picStart.Enabled = false;
            // The requests run on their own thread so the form stays responsive through the pauses
            // and network calls.
            Thread worker = new Thread(new ThreadStart(GetData));
            worker.Start();
        }
        /// <summary>
        /// Delegate types used with Invoke so the worker thread can update the grid and the status
        /// label on the UI thread.
        /// </summary>
        delegate void DelAddToGrid(Item item);
        delegate void DelSetInfo(string info);
        delegate string GetSelectValue();
        /// <summary>
        /// Runs on the worker thread. For each keyword it posts a report request and splits a
        /// usable reply at each "network": marker, taking the piece after the first marker as the
        /// PC block and the piece after the second as the wireless block. Fields in the chosen
        /// block are read by fixed comma position, so the parse depends on the reply keeping that
        /// field order. Keywords whose reply is empty, lacks the expected keys or mentions
        /// sec.taobao.com are skipped without a message, so the grid can end up with fewer rows
        /// than keywords.
        /// </summary>
        private void GetData()
        {
            for (int i = 0; i < dtWords.Rows.Count; i++)
            {
                // Pauses two seconds before each new batch of ten, that is before items 11, 21, 31
                // (i = 10, 20, 30), which spaces out the requests.
                if (i!=0 && i % 10 == 0)
                {
                    Thread.Sleep(2000);
                }
                // Invoke waits until the UI thread has updated the label, so status messages
                // appear in order.
                this.Invoke(new DelSetInfo(setInfo),"正在获取第"+(i+1)+"个关键词，共计"+dtWords.Rows.Count+"个关键词！");
                //从subway获得数据
                string html = getHtmlData(dtWords.Rows[i]["word"].ToString(), 2);
                // An empty string from a failed request fails this check as well, so that keyword
                // is skipped.
                if (!html.Contains("sec.taobao.com") && html.Contains("bidwordstr") && html.Contains("network"))
                {
                    string[] networkBlocks = html.Split(new string[] { "\"network\":" }, StringSplitOptions.None);
                    // Splitting on the marker puts the text before it at index 0, so at least
                    // three pieces are needed before both blocks exist.
                    if (networkBlocks.Length > 2)
                    {
                        string[] pcFields = networkBlocks[1].Split(new string[] { "," }, StringSplitOptions.None);
                        string[] wxFields = networkBlocks[2].Split(new string[] { "," }, StringSplitOptions.None);

                        Item item = new Item();
                        item.word = dtWords.Rows[i]["word"].ToString();
                        if (isPc)
                        {
                            // PC block field positions: 1 impression, 3 click, 5 ctr, 6
                            // competition, 7 cvr, 8 average price. Each field is split on ':' and
                            // index 1 is taken with its quotes removed.
                            item.impression = int.Parse(pcFields[1].Split(new string[] { ":" }, StringSplitOptions.None)[1].Replace("\"", ""));
                            item.click = int.Parse(pcFields[3].Split(new string[] { ":" }, StringSplitOptions.None)[1].Replace("\"", ""));
                            item.ctr = ConverToPrc(pcFields[5].Split(new string[] { ":" }, StringSplitOptions.None)[1].Replace("\"", ""), 0);
                            item.cvr = ConverToPrc(pcFields[7].Split(new string[] { ":" }, StringSplitOptions.None)[1].Replace("\"", ""), 0);
                            string adp=pcFields[8].Split(new string[] { ":" }, StringSplitOptions.None)[1].Replace("\"", "");
                            // One trailing character is cut from the price text; what remains must
                            // be plain digits, because ConverToPrc passes it to Convert.ToInt32.
                            item.avgPrice = ConverToPrc(adp.Substring(0,adp.Length-1), 1);
                            item.competition = int.Parse(pcFields[6].Split(new string[] { ":" }, StringSplitOptions.None)[1].Replace("\"", ""));
                        }
                        else
                        {
                            // The wireless block uses the same field positions as the PC block.
                            item.impression = int.Parse(wxFields[1].Split(new string[] { ":" }, StringSplitOptions.None)[1].Replace("\"", ""));
                            item.click = int.Parse(wxFields[3].Split(new string[] { ":" }, StringSplitOptions.None)[1].Replace("\"", ""));
                            item.ctr = ConverToPrc(wxFields[5].Split(new string[] { ":" }, StringSplitOptions.None)[1].Replace("\"", ""), 0);
                            item.cvr = ConverToPrc(wxFields[7].Split(new string[] { ":" }, StringSplitOptions.None)[1].Replace("\"", ""), 0);
                            string adp = wxFields[8].Split(new string[] { ":" }, StringSplitOptions.None)[1].Replace("\"", "");
                            // Here two trailing characters are cut from the price text, not one.
                            item.avgPrice = ConverToPrc(adp.Substring(0, adp.Length - 2), 1);
                            item.competition = int.Parse(wxFields[6].Split(new string[] { ":" }, StringSplitOptions.None)[1].Replace("\"", ""));
                        }
                        // Each parsed keyword reaches the grid as soon as it is ready, added on
                        // the UI thread.
                        this.Invoke(new DelAddToGrid(AddToGrid), item);
                    }
                  
                }
            }
            // The button is enabled again only after the loop ends, so a second run cannot replace
            // dtWords or the fields while this loop still reads them.
            this.Invoke((MethodInvoker)delegate { picStart.Enabled = true; });
            this.Invoke(new DelSetInfo(setInfo),"查询完成！");
        }
        /// <summary>
        /// Appends one row and fills the seven named columns from an Item; it must run on the UI
        /// thread, which GetData ensures through Invoke. The column names come from the designer
        /// and are also used by picExport_Click.
        /// </summary>
        private void AddToGrid(Item item)
        {
            int index = dgvWords.Rows.Add();
            dgvWords.Rows[index].Cells["colword"].Style.ForeColor = Color.Black;
            dgvWords.Rows[index].Cells["colword"].Value = item.word;
            dgvWords.Rows[index].Cells["colzhanxian"].Style.ForeColor = Color.Black;
            dgvWords.Rows[index].Cells["colzhanxian"].Value = item.impression;
            dgvWords.Rows[index].Cells["coldianji"].Style.ForeColor = Color.Black;
            dgvWords.Rows[index].Cells["coldianji"].Value = item.click;
            dgvWords.Rows[index].Cells["coldianjilv"].Style.ForeColor = Color.Black;
            dgvWords.Rows[index].Cells["coldianjilv"].Value = item.ctr;
            dgvWords.Rows[index].Cells["colzhuanhualv"].Style.ForeColor = Color.Black;
            dgvWords.Rows[index].Cells["colzhuanhualv"].Value = item.cvr;
            dgvWords.Rows[index].Cells["coljingzhengdu"].Style.ForeColor = Color.Black;
            dgvWords.Rows[index].Cells["coljingzhengdu"].Value = item.competition;
            dgvWords.Rows[index].Cells["colshichang"].Style.ForeColor = Color.Black;
            dgvWords.Rows[index].Cells["colshichang"].Value = item.avgPrice;
            dgvWords.Rows[index].Visible = true;
        }
        /// <summary>
        /// Turns an integer string counted in hundredths into display text: type 0 gives a
        /// percentage and type 1 gives a price in yuan with two decimals. Zero or negative input
        /// gives "0" and empty or null input gives "". Text that is not an integer makes
        /// Convert.ToInt32 throw, and any type other than 0 or 1 gives "" for positive input.
        /// </summary>
        private string ConverToPrc(string content,int type)
        {
            string rel="";
            if (!string.IsNullOrEmpty(content))
            {
                if (Convert.ToInt32(content)>0)
                {
                    if (type==0)
                    {
                        // With three or more digits, one decimal is kept and the hundredths digit
                        // rounds half up. "1256" splits into 12 and 56, the 5 becomes 6, giving
                        // 12.6%; "995" gives 9 with tenths 10, which carries over to 10.0%.
                        if (content.Length > 2)
                        {
                            string whole = content.Substring(0,content.Length-2);
                            string decimals = content.Substring(content.Length-2,2);
                            int tenths = Convert.ToInt32(decimals.Substring(0,1));
                            int hundredths=Convert.ToInt32(decimals.Substring(1,1));
                            if (hundredths>=5)
                            {
                                tenths = tenths + 1;
                            }
                            if (tenths == 10)
                            {
                                tenths = 0;
                                whole = (Convert.ToInt32(whole) + 1).ToString();
                            }
                            if (string.IsNullOrEmpty(whole))
                            {
                                whole = "0";
                            }
                            rel = whole + "." + tenths + "%";
                        }
                        else if (content.Length == 2)
                        {
                            // Below three digits the value is under 1%, so both decimals are kept
                            // without rounding: "45" gives 0.45% and "7" gives 0.07%.
                            rel = "0." + content + "%";
                        }
                        else if (content.Length == 1)
                        {
                            rel = "0.0" + content + "%";
                        }
                    }
                    else if (type==1)
                    {
                        if (content.Length <= 2)
                        {
                            // PadLeft turns a single digit into two, so "5" becomes ￥0.05 rather
                            // than ￥0.5; with more digits, "1234" becomes ￥12.34.
                            rel ="￥0."+content.PadLeft(2, '0') ;

                        }
                        else if (content.Length > 2)
                        {
                            string whole = content.Substring(0, content.Length - 2);
                            string decimals = content.Substring(content.Length - 2, 2);
                            rel = "￥"+whole + "." +decimals ;

                        }
                    }
                }
                else
                {
                    rel = "0";
                }
            }
            return rel;
        }
        /// <summary>
        /// Splits the text on commas and collects the values of the six statistic keys in the order
        /// they appear, each followed by a comma, with "}]" stripped from the last two. Other keys
        /// are ignored, so input without any of them returns an empty string.
        /// </summary>
        private string getValueByFlag(string str_a)
        {
            string rel = "";
            string[] arrLab = str_a.Split(',');
            if (arrLab != null && arrLab.Length > 0)
            {
                for (int i = 0; i < arrLab.Length; i++)
                {
                    switch (arrLab[i].Replace("\"", "").Split(':')[0])
                    {
                        case "impression":
                            rel += arrLab[i].Split(':')[1].Replace("\"", "") + ",";
                            break;
                        case "click":
                            rel += arrLab[i].Split(':')[1].Replace("\"", "") + ",";
                            break;
                        case "ctr":
                            rel += arrLab[i].Split(':')[1].Replace("\"", "") + ",";
                            break;
                        case "cvr":
                            rel += arrLab[i].Split(':')[1].Replace("\"", "") + ",";
                            break;
                        case "avgPrice":
                            rel += arrLab[i].Split(':')[1].Replace("\"", "").Replace("}]", "") + ",";
                            break;
                        case "competition":
                            rel += arrLab[i].Split(':')[1].Replace("\"", "").Replace("}]", "") + ",";
                            break;
                        default:
                            break;
                    }
                }
            }
            return rel;
 
        }

        /// <summary>
        /// 封装数据请求，注意是post类型的请求哦
        /// </summary>
        /// <param name="keyword"></param>
        /// <param name="perspectiveType"></param>
        /// <returns></returns>
        private string getHtmlData(string keyword,int perspectiveType)
        {
            // The range comes from the shared type field: yesterday to yesterday by default, the
            // day before yesterday for 前天, and seven days ago to yesterday for 过去一周, all in
            // yyyy-MM-dd. The method returns the UTF-8 reply text, or an empty string when the
            // request throws or returns no data.
            string startDate ;
            string endDate;
            DateTime ctime = DateTime.Now;
            ctime=ctime.AddDays(-1);
            startDate = ctime.ToString("yyyy-MM-dd");
            ctime = DateTime.Now;
            ctime = ctime.AddDays(-1);
            endDate = ctime.ToString("yyyy-MM-dd");
            if (type== "前天")
            {
                ctime = DateTime.Now;
                ctime = ctime.AddDays(-2);
                startDate = ctime.ToString("yyyy-MM-dd");
                ctime = DateTime.Now;
                ctime = ctime.AddDays(-2);
                endDate = ctime.ToString("yyyy-MM-dd");

            }
            else if (type == "过去一周")
            {
                ctime = DateTime.Now;
                ctime = ctime.AddDays(-7);
                startDate = ctime.ToString("yyyy-MM-dd");
                ctime = DateTime.Now;
                ctime = ctime.AddDays(-1);
                endDate = ctime.ToString("yyyy-MM-dd");
            }
            HttpWebAgent webAgent = new HttpWebAgent();
            // The keyword enters the URL as percent-encoded UTF-8 bytes from UrlToHex, while the
            // referer value in the body uses HttpUtility.UrlEncode.
            string bidwordstr = UrlToHex(keyword);
            webAgent.Method = "POST";
            webAgent.Url = "http://subway.simba.taobao.com/report/getNetworkPerspective.htm?bidwordstr="+bidwordstr+"&startDate="+startDate+"&endDate="+endDate+"&perspectiveType="+perspectiveType; 
            // token and cookie are set by btnLogin_Click; before that both are empty strings.
            webAgent.PostData = "sla=json&isAjaxRequest=true&token="+token+"&_referer=%2Ftools%2Finsight%2Fqueryresult%3Fkws%3D" + HttpUtility.UrlEncode(keyword);
            webAgent.Cookie = cookie;
            byte[] data = null;
            string result = "";

            // Any exception from the request is swallowed, which leaves data null and the result
            // empty.
            try
            {

                data = webAgent.UploadData();

            }
            catch
            {

            }
            if (data != null)
            {
                result = Encoding.UTF8.GetString(data);
            }
            return result;
        }

        /// <summary>
        /// Writes status text to lblInfo; the worker thread calls it only through Invoke.
        /// </summary>
        private void setInfo(string info)
        {
            this.lblInfo.Text = info;
        }

        /// <summary>
        /// Replaces the whole words table with rows read from DB/TrainWords.xls in the application
        /// folder through the Jet OLE DB Excel provider; the designer hides this button. The
        /// existing rows are deleted before the workbook is opened, so a failure after that point
        /// leaves the table without them. Each sheet's column 0 is stored as word and columns 1 to
        /// 4 as the four category levels.
        /// </summary>
        private void btnGetnLm_Click(object sender, EventArgs e)
        {
            helper.ExecuteNonQuery("delete from words");

            string strCon ;
            string sqlCmd = "";
            DataTable dtSchema=null;
            DataTable dtExcel=null;
            string tableName = "";
            int count = 0;
            int totalCount = 0;
            
            strCon = string.Format("Provider=Microsoft.Jet.OLEDB.4.0; Data Source={0}/DB/{1}.xls;Extended Properties=Excel 8.0;", AppDomain.CurrentDomain.BaseDirectory, "TrainWords");
            using (OleDbConnection objConn = new OleDbConnection(strCon))
            {
                objConn.Open();
                dtSchema = objConn.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, null);
                using (SQLiteConnection conn = helper.getConnection())
                {
                    conn.Open();
                    for (int i = 0; i < dtSchema.Rows.Count; i++)
                    {
                        tableName = dtSchema.Rows[i]["TABLE_NAME"].ToString();
                        // A sheet whose name contains PC is stored as type '0'; every other sheet
                        // is stored as wireless, '1'.
                        string type = "1";
                        if (tableName.Contains("PC"))
                        {
                            type = "0";
                        }
                        // Sheets whose names contain an underscore or 首页 are not imported, and
                        // empty sheets are skipped below.
                        if (tableName.IndexOf("_") != -1 || tableName.IndexOf("首页") != -1)
                        {
                            continue;
                        }
                        // The brackets allow sheet names from the schema, which carry a trailing
                        // $, to be used as table names.
                        sqlCmd = "SELECT * FROM [" + tableName + "]";


                        OleDbDataAdapter objAdapter1 = new OleDbDataAdapter(sqlCmd, objConn);
                        dtExcel = new DataTable();
                        objAdapter1.Fill(dtExcel);
                        count = dtExcel.Rows.Count;
                        if (count == 0)
                        {
                            continue;
                        }
                        else
                        {
                            totalCount += dtExcel.Rows.Count;
                        }
                        // Each sheet gets its own transaction, so there is one commit per sheet
                        // rather than per row; if an insert throws, that sheet's uncommitted rows
                        // are rolled back on dispose, while sheets already committed stay.
                        using (DbTransaction dbTran = conn.BeginTransaction())
                        {
                            using (DbCommand cmd = conn.CreateCommand())
                            {
                                // One command is reused for every row; only the six positional
                                // parameter values change.
                                cmd.CommandText = "insert into words ('one','two','three','four','word','type') values(?,?,?,?,?,?)";
                                cmd.Parameters.Add(cmd.CreateParameter()); //① 添加参数
                                cmd.Parameters.Add(cmd.CreateParameter());
                                cmd.Parameters.Add(cmd.CreateParameter());
                                cmd.Parameters.Add(cmd.CreateParameter());
                                cmd.Parameters.Add(cmd.CreateParameter());
                                cmd.Parameters.Add(cmd.CreateParameter());

                                for (int j = 0; j < count; j++)
                                {
                                    cmd.Parameters[0].Value = dtExcel.Rows[j][1]; //② 为参数赋值
                                    cmd.Parameters[1].Value = dtExcel.Rows[j][2];
                                    cmd.Parameters[2].Value = dtExcel.Rows[j][3];
                                    cmd.Parameters[3].Value = dtExcel.Rows[j][4];
                                    cmd.Parameters[4].Value = dtExcel.Rows[j][0];
                                    cmd.Parameters[5].Value = type;
                                    cmd.ExecuteNonQuery();        //③ 此时命令才真正执行，用参数对应的值去更新数据库
                                }
                                dbTran.Commit();                  // 提交事务
                            }
                        }
                    }
                }
                
            }
            MessageBox.Show("更新成功！");
        }

        /// <summary>
        /// Reads the page text to decide whether login has finished. A re-login prompt, or the
        /// absence of all three dashboard words 推广计划, 报表 and 账号, stops with a message. After that
        /// it takes the cookies for the page URL and fetches the token, then hides the browser and
        /// button and enables querying and export.
        /// </summary>
        private void btnLogin_Click(object sender, EventArgs e)
        {
            string text = weblogin.Document.Body.InnerText;
            if (text.IndexOf("重新登陆") != -1 )
            {
                MessageBox.Show("请重新登陆！", "提示");
                return;
            }
            if (text.IndexOf("推广计划")==-1 && text.IndexOf("报表")==-1 &&text.IndexOf("账号")==-1)
            {
                MessageBox.Show("页面加载需要一点时间，请耐心等候！若未登陆请登陆后再操作，谢谢！", "提示");
                return;
            }
            // The cookie string is read from the logged-in browser page and kept in the cookie
            // field for all later requests.
            cookie =UserClassLibrary.GetFullCookie.FullWebBrowserCookie.GetCookieInternal(weblogin.Document.Url, true);
            StringBuilder sbCookie = new StringBuilder();
            sbCookie.Append("isg=YOUR_ISG;l=YOUR_L;t=YOUR_T;tracknick=YOUR_NICK;" );
            sbCookie.Append("cookie2=YOUR_COOKIE2;");
            sbCookie.Append("ucl=cookiel5=YOUR_COOKIEL5&tmb=l&existShop=true;");
            sbCookie.Append("cookiel=YOUR_COOKIEL;");
            sbCookie.Append("unb=YOUR_UNB; skt=YOUR_SKT; _tb_token_=YOUR_TB_TOKEN;");
            sbCookie.Append("J_9_=Ug%3D%3D;");
            sbCookie.Append("_nk_=YOUR_NICK; cookiel7=YOUR_COOKIEL7; login=true; CNZZDATA1000005116=YOUR_CNZZDATA;");
            sbCookie.Append("CNZZDATA1000005141=YOUR_CNZZDATA-http%253A%252F%252F");
            sbCookie.Append("subway.simba.taobao.com%252F");
            // getToken posts with the cookie field set just above, and its result is put into
            // every report request body.
            token = getToken(sbCookie.ToString());
            btnLogin.Visible = false;
            weblogin.Visible = false;
            picStart.Enabled = true;
            picStart.Cursor = Cursors.Hand;
            picExport.Visible = true;
        }
        /// <summary>
        /// Posts to the login-info endpoint with the session cookie and splits the reply on commas.
        /// It returns the unquoted value of the first pair whose key is token; if no pair has that
        /// key, it returns the whole reply text, or an empty string when the request failed.
        /// </summary>
        private string getToken(string cookies)
        {
            HttpWebAgent webAgent = new HttpWebAgent();
            webAgent.Method = "POST";
            webAgent.Url = "http://new.subway.simba.taobao.com/bpenv/getLoginUserInfo.htm";
            
            webAgent.Cookie = cookie;
            webAgent.PostData = "_referer=";
            webAgent.Referer = "	http://new.subway.simba.taobao.com/";
            byte[] data = null;
            string result = "";

            try
            {

                data = webAgent.UploadData();

            }
            catch
            {

            }
            if (data != null)
            {
                result = Encoding.UTF8.GetString(data);
            }
            string[] arrValue = result.Split(',');
            if (arrValue != null && arrValue.Length > 0)
            {
                for (int i = 0; i < arrValue.Length; i++)
                {
                    string key=arrValue[i].Split(':')[0];
                    if (key.Replace("\"", "").Equals("token"))
                    {
                        result = arrValue[i].Split(':')[1].Replace("\"", "");
                        break;
                    }
                    else
                    {
                        cookies = cookies + arrValue[i];
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Percent-encodes every UTF-8 byte of the text, letters and digits included, in lowercase
        /// hex without padding: "a" gives %61, and a byte below 16 comes out with a single hex
        /// digit.
        /// </summary>
        public static string UrlToHex(string url)
        {
            StringBuilder builder = new StringBuilder();
            byte[] buffer = Encoding.UTF8.GetBytes(url);
            for (int i = 0; i < buffer.Length; i++)
            {
                builder.Append("%" + Convert.ToString(buffer[i], 16));
            }
            return builder.ToString();
        }
        private string getSelectValue()
        {
            return ConvertHelper.GetString(cbTime.Text);
        }

        /// <summary>
        /// Writes the grid to a CSV file the user picks: a fixed header line, then one line for
        /// each row with the seven columns in grid order. Encoding.GetEncoding(0) is the system
        /// default code page, so the Chinese text is written in that code page and not in UTF-8.
        /// </summary>
        private void picExport_Click(object sender, EventArgs e)
        {
            if (dgvWords.Rows.Count <= 0)
            {
                MessageBox.Show("当前没有可导出的数据！");
                return;
            }
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Filter = "CSV(逗号分隔)(*.csv)|*.csv";

            saveFileDialog.FilterIndex = 0;

            saveFileDialog.RestoreDirectory = true;

            saveFileDialog.CreatePrompt = true;

            saveFileDialog.Title = "保存为CSV(逗号分隔)文件";


            // FileName starts empty, so the dialog suggests only the fixed file name.
            saveFileDialog.FileName = saveFileDialog.FileName + "直通车关键词.csv";
            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                // The lock check opens the path for writing first; File.OpenWrite creates the file
                // if it does not exist yet.
                if (IsFileOpen(saveFileDialog.FileName))
                {
                    MessageBox.Show("先关闭重名的文件，再尝试导出数据", "提示");
                    return;
                }
                System.IO.Stream myStream;
                myStream = saveFileDialog.OpenFile();
                System.IO.StreamWriter sw = new System.IO.StreamWriter(myStream, Encoding.GetEncoding(0));
                string strLine = "";
                try
                {
                    strLine =  "关键词,展现指数,点击指数,点击率,转化率,竞争度,市场均价";
                    sw.WriteLine(strLine);
                    for (int i = 0; i < dgvWords.Rows.Count; i++)
                    {
                        string rowStr = string.Format("{0},{1},{2},{3},{4},{5},{6}"
                            , dgvWords.Rows[i].Cells["colword"].Value, dgvWords.Rows[i].Cells["colzhanxian"].Value, dgvWords.Rows[i].Cells["coldianji"].Value, dgvWords.Rows[i].Cells["coldianjilv"].Value, dgvWords.Rows[i].Cells["colzhuanhualv"].Value, dgvWords.Rows[i].Cells["coljingzhengdu"].Value,dgvWords.Rows[i].Cells["colshichang"].Value);
                        sw.WriteLine(rowStr);

                    }
                    // Closing here makes sure the file is complete before the success message;
                    // closing again in finally has no further effect.
                    sw.Close(); myStream.Close();
                    MessageBox.Show("导出成功!", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                catch (Exception)
                {
                    MessageBox.Show("导出失败！", "警告", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                finally
                {
                    sw.Close();
                    myStream.Close();
                }
            }

        }
        /// <summary>
        /// 判断指定的Excel文件是否打开
        /// </summary>
        /// <param name="filePath">Excel文件路径名</param>
        public bool IsFileOpen(string filePath)
        {
            // Returns true when the path cannot be opened for writing for any reason, including a
            // lock held by another program, a denied permission or an invalid path.
            bool res = false;
            System.IO.FileStream stream = null;
            try
            {
                stream = File.OpenWrite(filePath);
                stream.Close();
            }
            catch 
            {
                res = true;
            }
            return res;
        }

    
    }
}
