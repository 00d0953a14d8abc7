namespace VelmeTo {
    /// <summary>
    /// GameObject 없이 쓰는 일반 클래스 싱글톤
    /// </summary>
    public class BlSingletonNoneObject<T> where T : class, new() {
        private static T m_instance = null;

        public static T Instance {
            get {
                if (m_instance == null) {
                    m_instance = new T ();
                }
                return m_instance;
            }
        }
    }
}
