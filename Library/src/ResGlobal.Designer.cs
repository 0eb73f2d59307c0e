namespace Library {
    using System;
    
    
    /// <summary>
    ///   一個強型別的資源類別，用以查詢當地語系的字串等等。
    /// </summary>
    // 這個類別是心 StronglyTypedResourceBuilder
    // 類別透過類似 ResGen 或 Visual Studio 的工具自動產生。
    // 若要加入或移除成員，請編輯您的 .ResX 檔，然後再重新執行 ResGen
    // (利用 /str 選項) 或重建您的 VS 專案。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class ResGlobal {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ResGlobal() {
        }
        
        /// <summary>
        ///   傳回這個類別使用的快取的 ResourceManager 執行個體。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Library.ResGlobal", typeof(ResGlobal).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   針對使用這個強型別資源類別的所有資源查閱覆寫
        ///   目前執行緒 CurrentUICulture 屬性。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   查詢類似 取消
        ///   的當地語系字串。
        /// </summary>
        internal static string Dialog_Cancel {
            get {
                return ResourceManager.GetString("Dialog_Cancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查詢類似 &gt;&gt; 詳細
        ///   的當地語系字串。
        /// </summary>
        internal static string Dialog_Detail {
            get {
                return ResourceManager.GetString("Dialog_Detail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查詢類似 錯誤
        ///   的當地語系字串。
        /// </summary>
        internal static string Dialog_ErrorTitle {
            get {
                return ResourceManager.GetString("Dialog_ErrorTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查詢類似 提示
        ///   的當地語系字串。
        /// </summary>
        internal static string Dialog_InfomationTitle {
            get {
                return ResourceManager.GetString("Dialog_InfomationTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查詢類似 輸入提示
        ///   的當地語系字串。
        /// </summary>
        internal static string Dialog_InputBoxTitle {
            get {
                return ResourceManager.GetString("Dialog_InputBoxTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查詢類似 確定
        ///   的當地語系字串。
        /// </summary>
        internal static string Dialog_Ok {
            get {
                return ResourceManager.GetString("Dialog_Ok", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查詢類似 詢問
        ///   的當地語系字串。
        /// </summary>
        internal static string Dialog_QuestionTitle {
            get {
                return ResourceManager.GetString("Dialog_QuestionTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Icon 的型別的 System.Object 第 之圖示。
        /// </summary>
        internal static System.Drawing.Icon Progress1 {
            get {
                object obj = ResourceManager.GetObject("Progress1", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Icon 的型別的 System.Object 第 之圖示。
        /// </summary>
        internal static System.Drawing.Icon Progress2 {
            get {
                object obj = ResourceManager.GetObject("Progress2", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 作業完成
        ///   的當地語系字串。
        /// </summary>
        internal static string ProgressFinishCaption {
            get {
                return ResourceManager.GetString("ProgressFinishCaption", resourceCulture);
            }
        }

        /// <summary>
        ///   查詢類似 取消
        ///   的當地語系字串。
        /// </summary>
        internal static string ProgressForm_Cancel {
            get {
                return ResourceManager.GetString("ProgressForm_Cancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查詢類似 關閉
        ///   的當地語系字串。
        /// </summary>
        internal static string ProgressForm_Close {
            get {
                return ResourceManager.GetString("ProgressForm_Close", resourceCulture);
            }
        }
    }
}
