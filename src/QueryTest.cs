/*
 * Runs a stored SQL query against the current site's ODBC database and shows the outcome in a
 * fixed dialog, with the query text on top, a read-only results grid in the middle, and a red
 * failure label with an Okay button at the bottom. The query lives in a static field that must be
 * set through setQuery before the form loads. On load, each distinct [PARAM_...] token is resolved
 * once through GetValue.Get, quoted and substituted, and the query is then filled into a DataSet.
 * The pass or fail result is copied into static flags on QueryBuilder, UserGroupBuilder and
 * UserBuilder for those classes to read.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using System.Data.Odbc;
using System.Diagnostics;
using System.Drawing;

namespace WELVATO.CMSCreator2
{
    public class QueryTest : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Panel pnlResults;
        private System.Windows.Forms.Label lblQuery;
        private System.Windows.Forms.DataGrid dgResults;
        /// <summary>
        /// Shared by every instance. QueryTest_Load rewrites it with parameter values substituted,
        /// so after a load it holds the final query rather than the template with tokens.
        /// </summary>
        internal static string strQuery;
        private System.Windows.Forms.Label lblFailed;
        /// <summary>
        /// Stays false until a fill and grid binding in QueryTest_Load both succeed.
        /// </summary>
        bool bPassed = false;
        private Panel panel1;
        private Panel panel2;

        private System.ComponentModel.Container components = null;

        public QueryTest()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnClose = new System.Windows.Forms.Button();
            this.pnlResults = new System.Windows.Forms.Panel();
            this.dgResults = new System.Windows.Forms.DataGrid();
            this.lblQuery = new System.Windows.Forms.Label();
            this.lblFailed = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.pnlResults.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgResults)).BeginInit();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnClose
            // 
            this.btnClose.Dock = System.Windows.Forms.DockStyle.Right;
            this.btnClose.Location = new System.Drawing.Point(341, 0);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 40);
            this.btnClose.TabIndex = 0;
            this.btnClose.Text = "Okay";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // pnlResults
            // 
            this.pnlResults.Controls.Add(this.dgResults);
            this.pnlResults.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlResults.Location = new System.Drawing.Point(0, 100);
            this.pnlResults.Name = "pnlResults";
            this.pnlResults.Size = new System.Drawing.Size(416, 186);
            this.pnlResults.TabIndex = 1;
            // 
            // dgResults
            // 
            this.dgResults.AlternatingBackColor = System.Drawing.Color.LightGray;
            this.dgResults.BackColor = System.Drawing.Color.DarkGray;
            this.dgResults.CaptionBackColor = System.Drawing.Color.White;
            this.dgResults.CaptionFont = new System.Drawing.Font("Verdana", 10F);
            this.dgResults.CaptionForeColor = System.Drawing.Color.Navy;
            this.dgResults.CaptionText = "Results";
            this.dgResults.DataMember = "";
            this.dgResults.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgResults.ForeColor = System.Drawing.Color.Black;
            this.dgResults.GridLineColor = System.Drawing.Color.Black;
            this.dgResults.GridLineStyle = System.Windows.Forms.DataGridLineStyle.Solid;
            this.dgResults.HeaderBackColor = System.Drawing.Color.Silver;
            this.dgResults.HeaderForeColor = System.Drawing.Color.Black;
            this.dgResults.LinkColor = System.Drawing.Color.Navy;
            this.dgResults.Location = new System.Drawing.Point(0, 0);
            this.dgResults.Name = "dgResults";
            this.dgResults.ParentRowsBackColor = System.Drawing.Color.White;
            this.dgResults.ParentRowsForeColor = System.Drawing.Color.Black;
            this.dgResults.SelectionBackColor = System.Drawing.Color.Navy;
            this.dgResults.SelectionForeColor = System.Drawing.Color.White;
            this.dgResults.Size = new System.Drawing.Size(416, 186);
            this.dgResults.TabIndex = 0;
            this.dgResults.DataSourceChanged += new System.EventHandler(this.dgResults_DataSourceChanged);
            // 
            // lblQuery
            // 
            this.lblQuery.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblQuery.Location = new System.Drawing.Point(0, 0);
            this.lblQuery.Name = "lblQuery";
            this.lblQuery.Size = new System.Drawing.Size(416, 100);
            this.lblQuery.TabIndex = 2;
            // 
            // lblFailed
            // 
            this.lblFailed.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblFailed.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblFailed.ForeColor = System.Drawing.Color.Red;
            this.lblFailed.Location = new System.Drawing.Point(0, 0);
            this.lblFailed.Name = "lblFailed";
            this.lblFailed.Size = new System.Drawing.Size(341, 40);
            this.lblFailed.TabIndex = 3;
            this.lblFailed.Text = "TEST FAILED";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.lblQuery);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(416, 100);
            this.panel1.TabIndex = 4;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.lblFailed);
            this.panel2.Controls.Add(this.btnClose);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel2.Location = new System.Drawing.Point(0, 286);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(416, 40);
            this.panel2.TabIndex = 5;
            // 
            // QueryTest
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(416, 326);
            this.Controls.Add(this.pnlResults);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "QueryTest";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Query Results";
            this.Load += new System.EventHandler(this.QueryTest_Load);
            this.pnlResults.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgResults)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        // This is the initial load of the form
        private void QueryTest_Load(object sender, System.EventArgs e)
        {
            OdbcConnection objConn = new OdbcConnection();
            objConn.ConnectionString = site.CurrentSite.DatabaseConnectionString;

            // One row per distinct token: column 0 holds the token text including its brackets,
            // column 1 its value, with room for 100 distinct tokens.
            string[,] Params = new string[100,2];
            string PName = "";
            int n = 0;
            int qt = 0;
            bPassed = false;

            // if it finds the [PARAM_ in the query, replace it with the correct value.
            for(int x=0;x<strQuery.Length-7;x++)
            {
                qt = 0;
                PName = "";
                // For "a=[PARAM_Id]", the inner loop copies characters from the '[' until the
                // character just copied is ']'. That gives PName "[PARAM_Id]" and qt 10.
                if(strQuery.Substring(x,7)=="[PARAM_")
                {
                    for(;qt<strQuery.Length-x;qt++)
                    {
                        if(qt>0 && strQuery.Substring(qt+x-1,1)=="]")
                            break;
                        PName = PName + strQuery.Substring(qt+x,1);
                    }
                    // A token repeated in the query is looked up only once, so GetValue.Get runs
                    // once per distinct name.
                    bool used = false;
                    for(int i=0;i<n;i++)
                    {
                        if(Params[i,0]==PName)
                            used = true;
                    }
                    if(!used)
                    {
                        Params[n,0] = PName;
                        Params[n,1] = GetValue.Get(PName);
                        n++;
                    }
                    // Moves x past the token so its inner characters are not scanned again as a
                    // new match.
                    x = x + qt;
                }
            }
            // this code replaces the params with their values
            for(int i=0;i<n;i++)
            {
                string Field = Params[i,0];
                string Value = Params[i,1];

                // Replace swaps every occurrence of the token. The value is wrapped in single
                // quotes with embedded quotes doubled, so O'Brien becomes 'O''Brien'.
                strQuery = strQuery.Replace(Field, "'" + Value.Replace("'", "''") + "'");
            }
            OdbcCommand dbComm = new OdbcCommand();
            dbComm.Connection = objConn;

            DataSet ds = new DataSet();

            OdbcDataAdapter objDa = new OdbcDataAdapter(strQuery, objConn);

            // The connection opens inside the try block, so a failure to connect shows the failed
            // label too.
            try
            {
                objConn.Open();
                objDa.Fill(ds);

                lblQuery.Text = strQuery;

                ((DataGrid)pnlResults.Controls[0]).DataSource = ds.Tables[0];
                // Set after the grid is bound, so an exception while binding still leaves the test
                // marked failed.
                bPassed = true;
                ((DataGrid)pnlResults.Controls[0]).ReadOnly = true;
                lblFailed.Visible = false;
            }
            catch(Exception err)
            {
                lblQuery.Text = strQuery + "\nError: " + err.Message;
                // An empty table keeps the grid bound, since it fails when focus leaves it unbound.
                ((DataGrid)pnlResults.Controls[0]).DataSource = new DataTable();
                bPassed = false;
                lblFailed.Visible = true;
            }
            // Published to the three builder classes on both success and failure.
            QueryBuilder.bPassed = this.bPassed;
            UserGroupBuilder.bPassed = this.bPassed;
            UserBuilder.bPassed = this.bPassed;

            objConn.Close();

        }

        // This just closes the form...
        private void btnClose_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Sizes each visible column by invoking the DataGrid's non-public ColAutoResize with each
        /// column index from FirstVisibleColumn up to VisibleColumnCount. Any failure, such as the
        /// method not being found, is written to Trace instead of being thrown, so binding still
        /// completes.
        /// </summary>
        private void dgResults_DataSourceChanged(object sender, System.EventArgs e)
        {
            try
            {
                Type MyType = dgResults.GetType();
                System.Reflection.MethodInfo MyMethod = MyType.GetMethod("ColAutoResize", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);

                for (Int32 i = dgResults.FirstVisibleColumn; i < dgResults.VisibleColumnCount; i++)
                {
                    MyMethod.Invoke(dgResults, new object[]{i});
                }
            }
            catch (Exception Ex)
            {
                Trace.Write("Failed Resizing Columns: " + Ex.ToString());
            }
        }

        /// <summary>
        /// Instance wrapper over the static strQuery, so setting it through one form changes the
        /// query that every QueryTest sees.
        /// </summary>
        internal string setQuery
        {
            get
            {
                return QueryTest.strQuery;
            }
            set
            {
                QueryTest.strQuery = value;
            }
        }
    }
}
